/*
 * Shows the installed apps as rows and lets the user reorder, rename, hide, remove and restore
 * them, and saves display options into sMain.config. AddFiles builds one SettingsItem per name.
 * Each row reaches back to the panel through the static setScreen, to the shared order in
 * _appNameList and to the stored app list through Main.appReader, so those lists must stay in the
 * same order. Remove, restore and rename go through SettingsDialog: the row stores itself in
 * curItem, and the dialog's confirm handler calls RemoveApp, RestoreApp or ChangeName. Remove and
 * restore move the app's folder between the data folder and a sibling tmp folder. Any change sets
 * Utils.menuChanged, and the list is rebuilt when the embedded loader or installer is hidden while
 * that flag is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using Obraro;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using Label = System.Windows.Controls.Label;
using CheckBox = System.Windows.Controls.CheckBox;
using System.Windows.Interop;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;


namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        /// <summary>
        /// Row whose delete or rename button was clicked last. RemoveApp, RestoreApp and
        /// BtnDialogOKRename_Click act on this row, so it has to be set before the dialog opens.
        /// </summary>
        SettingsItem curItem;
        /// <summary>
        /// Name the open dialog refers to. During a rename it is the display name; during delete or
        /// restore it is the full folder name used to build paths.
        /// </summary>
        string curAppName;

        public string MenuConfigPath = "";
        private string AppType = "";
        private string IconFile = "";
        private bool IsCheckingFileName = false;

        /// <summary>
        /// Static so SettingsItem.SetAppName, GetDataPath and GetTmpPath can reach it. It may or
        /// may not already end in "data"; GetDataPath and GetTmpPath handle both forms.
        /// </summary>
        private static string _basePath;
        private static string _resourcePath;

        private readonly string sourcePath = "http://www.viewer-downloads.example/view/";
        private string installPath = "";
        /// <summary>
        /// Holds one "name|path|exe|icon|" record per app removed in this session, so RestoreApp
        /// can recreate the app list entry. AddFiles resets all three lists. A restore after a
        /// rebuild therefore finds no record and only moves the folder back.
        /// </summary>
        private static List<string> _deletedApps;
        private static List<string> _restoredApps;
        private static List<string> _renamedApps;




        /// <summary>
        /// Most recently initialised panel. SettingsItem reads its bitmaps and its dialog entry
        /// points through this static, because the nested rows have no instance link to the panel.
        /// </summary>
        private static Settings setScreen;
        /// <summary>
        /// Must be set before AddFiles runs. AddFiles reports and returns when it is null, and the
        /// SettingsItem constructor reads sMain.config.
        /// </summary>
        public static Main sMain;

        /// <summary>
        /// Rebuilt by every AddFiles call. ToggleAdvanced uses its Count to find the last row.
        /// </summary>
        private List<SettingsItem> sItems;

        /// <summary>
        /// Both overlays live in GrdInstall and start collapsed. Hiding either one triggers a list
        /// rebuild when the menu changed.
        /// </summary>
        public static ZentaTraLoader ttLoader;
        public static AppInstaller appInstaller;

        /// <summary>
        /// Shared order of app names that rows look up by name. The first list given to AddFiles is
        /// kept as this same reference. Later AddFiles calls build rows from their argument but
        /// leave this list as it is. SwapItem, ChangeName and the replace-view handler change it in
        /// place, so index i here must match child i of spApps.
        /// </summary>
        public static List<string> _appNameList;

        public static StackPanel spAppList;
        string newViewDir;
        bool doOverwrite;
        string appName;

        /// <summary>
        /// Loaded once by LoadButtonImages, which runs from ShowButtons. The SettingsItem
        /// constructor reads these bitmaps. bmp1 and bmp2 also mark a row's collapse state, because
        /// BtnCollapse_Click compares them by reference.
        /// </summary>
        public BitmapImage bmp1;
        public BitmapImage bmp2;
        public BitmapImage bmp3;
        public BitmapImage bmp4;
        public BitmapImage bmpShow;
        public BitmapImage bmpHide;
        public BitmapImage bmpDelete;
        public BitmapImage bmpRestore;
        public BitmapImage bmpEdit;

        /// <summary>
        /// AddViewIcon uses icon and tmpIconPath. exeName and exxName are set in BtnAddViewOK_Click
        /// before the download chain starts.
        /// </summary>
        BitmapImage icon;
        string tmpIconPath;
        string exeName;
        string exxName;

        /// <summary>
        /// InitializeComponent has to run before InitSettings, because InitSettings uses the named
        /// XAML elements spApps, GrdInstall and BtnZentaTra.
        /// </summary>
        public Settings()
        {
            Loaded += Settings_Loaded;
            InitializeComponent();
            InitSettings();
        }

        private void Settings_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Publishes spApps and this panel into statics. Then it creates the two overlays,
        /// collapsed, and hooks their visibility events so that closing them can rebuild the list.
        /// </summary>
        private void InitSettings()
        {
            spAppList = spApps;
            setScreen = this;

            ttLoader = new ZentaTraLoader { Visibility = Visibility.Collapsed };
            GrdInstall.Children.Add(ttLoader);
            ttLoader.IsVisibleChanged += TtLoader_IsVisibleChanged;

            appInstaller = new AppInstaller { Visibility = Visibility.Collapsed };
            GrdInstall.Children.Add(appInstaller);
            appInstaller.IsVisibleChanged += AppInstaller_IsVisibleChanged;

            BtnZentaTra.Visibility = Visibility.Collapsed;
        }



        /// <summary>
        /// A null bmp1 is read as "images not loaded yet", so the bitmaps load on first call only.
        /// At most one extra button is shown, and it adds 48 to the height budget.
        /// </summary>
        private void ShowButtons()
        {
            if (bmp1 == null)
            {
                LoadButtonImages();
            }
            GrdButtons.Opacity = 1;
            GrdButtons.IsHitTestVisible = true;
            var fullHeight = 0;
            // App Maker and ZentaTra are mutually exclusive here. When both are enabled, only App
            // Maker is offered.
            if (sMain.config.AppMakerEnabled)
            {
                setScreen.BtnAppMaker.Visibility = Visibility.Visible;
                fullHeight += 48;
            }
            else if (sMain.config.ZentaTraEnabled)
            {
                setScreen.BtnZentaTra.Visibility = Visibility.Visible;
                fullHeight += 48;
            }


            // With these constants the result is always 800. No extra button gives Max(528, 800),
            // and one gives Max(576, 800).
            Height = Math.Max(fullHeight + 528, 800);
            BtnOK.Content = Main.Translate("txtOK");
        }

        /// <summary>
        /// Vult de app lijst met de nieuwe apps
        /// </summary>
        /// <param name="appNames">De lijst met apps</param>
        public void AddFiles(List<string> appNames)
        {
            // Rows read sMain.config in their constructor, so building without sMain would fail.
            // This reports code 41 and leaves the list unchanged.
            if (sMain == null)
            {
                BugReporter.ReportBug(41, "");
                return;
            }

            // Has to come before any SettingsItem is built, because the row constructor takes its
            // images from setScreen's bitmaps, which ShowButtons loads.
            ShowButtons();

            if (_appNameList == null)
            {
                _appNameList = appNames;
            }

            sItems = new List<SettingsItem>();
            setScreen = this;
            if (appNames.Count > 0)
            {
                tbSettingsCaption.Text = Main.Translate("txtSettingsCaptionFiles");

            }
            else
            {
                tbSettingsCaption.Text = Main.Translate("txtSettingsCaptionInit");
            }
            // Clears the old rows first, so each call yields exactly one row per name in appNames.
            spApps.Children.Clear();
            // i becomes each row's Index and picks its background stripe: even rows are white, odd
            // rows are light grey.
            int i = 0;
            foreach (string name in appNames)
            {

                SettingsItem si = new SettingsItem(i, name);

                sItems.Add(si);
                i++;
                spApps.Children.Add(si);
                // In "Settings" edit level the reorder, rename and delete buttons are collapsed.
                // Any other level shows them, which overrides the collapse the constructor applies
                // for "Basic".
                if (Main.EditLevel == "Settings")
                {
                    si.btnDown.Visibility = si.btnUp.Visibility = si.btnRenameApp.Visibility = si.btnDelApp.Visibility = Visibility.Collapsed;
                }
                else
                {
                    si.btnDown.Visibility = si.btnUp.Visibility = si.btnRenameApp.Visibility = si.btnDelApp.Visibility = Visibility.Visible;
                }

                // Without an app list, ordering and renaming have nothing to write to, so those
                // buttons are collapsed whatever the edit level. Delete stays available.
                if (!sMain.config.ApplistEnabled)
                {
                    si.btnRenameApp.Visibility = si.btnUp.Visibility = si.btnDown.Visibility = Visibility.Collapsed;
                }
            }

            // The per-session records start empty on every rebuild.
            _deletedApps = new List<string>();
            _restoredApps = new List<string>();
            _renamedApps = new List<string>();
            // Resources sits beside the base folder. For example, _basePath "root\data" gives
            // "root\Resources". _basePath has to be set through BasePath first, or Path.Combine
            // receives null.
            _resourcePath = Path.GetDirectoryName(_basePath);
            _resourcePath = Path.Combine(_resourcePath, "Resources");
        }

        /// <summary>
        /// Works from each row's Index, its build position, rather than its current place in
        /// _appNameList.
        /// </summary>
        private void ToggleAdvanced(bool isAdvanced)
        {
            foreach (var element in spApps.Children)
            {
                SettingsItem item = (SettingsItem)element;
                if (item != null)
                {
                    if (isAdvanced)
                    {
                        // Advanced mode animates the reorder, collapse, rename and delete buttons
                        // from width 0 to their full widths over 100 ms.
                        Utils.ResizeAni(item.btnUp, 0, 24, 100, "Width");
                        Utils.ResizeAni(item.btnDown, 0, 24, 100, "Width");
                        Utils.ResizeAni(item.btnCollapse, 0, 20, 100, "Width");
                        Utils.ResizeAni(item.btnRenameApp, 0, 72, 100, "Width");
                        Utils.ResizeAni(item.btnDelApp, 0, 96, 100, "Width");
                    }
                    else
                    {
                        // Leaving advanced mode hides the collapse button. A row whose Height is
                        // below grdHeight is collapsed, so it is expanded again by calling the
                        // same handler a click would call.
                        Utils.ResizeAni(item.btnCollapse, 20, 0, 100, "Width");
                        if (item.Height < item.grdHeight)
                        {
                            item.BtnCollapse_Click(null, null);
                        }
                    }

                    // The first row cannot move up and the last row cannot move down.
                    // EnableItemButton disables those buttons and makes them invisible.
                    if (item.Index == 0)
                    {
                        EnableItemButton(item.btnUp, false);
                    }
                    else
                    {
                        EnableItemButton(item.btnUp, true);
                    }

                    if (item.Index == sItems.Count - 1)
                    {
                        EnableItemButton(item.btnDown, false);
                    }
                    else
                    {
                        EnableItemButton(item.btnDown, true);
                    }
                }
            }
        }

        /// <summary>
        /// Opacity 0 with IsEnabled false hides the button but keeps its layout slot, so the other
        /// buttons in the row do not shift.
        /// </summary>
        public static void EnableItemButton(Button btn, bool IsEnabled)
        {
            btn.IsEnabled = IsEnabled;
            if (IsEnabled)
            {
                btn.Opacity = 1;
            }
            else
            {
                btn.Opacity = 0;
            }
        }


        /// <summary>
        /// Position comes from the row's name in _appNameList, and IndexOf returns the first match.
        /// For example, in a list of three names, index 0 disables up, index 2 disables down, and
        /// index 1 enables both.
        /// </summary>
        private static void ToggleItemButtons(SettingsItem sItem)
        {
            int idx = _appNameList.IndexOf(sItem._appName);
            EnableItemButton(sItem.btnUp, (idx > 0));
            EnableItemButton(sItem.btnDown, (idx < _appNameList.Count - 1));
        }

        /// <summary>
        /// Write-only; it must be assigned before AddFiles, SetAppName or RemoveApp use the base
        /// path.
        /// </summary>
        public string BasePath
        {
            set
            {
                _basePath = value;
            }
        }


        /// <summary>
        /// One list row, built entirely in code. The app's name sits on the left and a
        /// right-aligned horizontal StackPanel holds the buttons. Layout, visibility and click
        /// handling all live in the constructor.
        /// </summary>
        public class SettingsItem : Grid
        {
            public TextBlock tbApp;
            StackPanel spApp;
            public Button btnHideApp;
            public Button btnShowApp;
            public Button btnUp;
            public Button btnDown;
            public Button btnRenameApp;
            public Button btnDelApp;
            public Button btnCollapse;
            Image imgUp;
            Image imgDown;
            Image imgCollapse;
            Image imgShow;
            Image imgHide;
            /// <summary>
            /// btnDelApp's Content switches between these two images, and that reference is the
            /// row's removed or restorable flag. BtnDelApp_Click and the removed-row count in
            /// RemoveApp read it.
            /// </summary>
            public Image imgDelete;
            public Image imgRestore;
            Image imgEdit;

            /// <summary>
            /// Full name including any prefix. It is used as the folder name and as the key into
            /// _appNameList and appReader.
            /// </summary>
            public string _appName;
            string _displayName;
            /// <summary>
            /// Text left after the display name is removed from _appName. It stays null when no
            /// display name was found.
            /// </summary>
            string _prefix;
            /// <summary>
            /// Expanded row height. BtnCollapse_Click animates between this and 24.
            /// </summary>
            public double grdHeight = 48;
            double fntSize = 18;

            /// <summary>
            /// Show and hide update the config's hidden-app list and swap which of the two buttons
            /// is visible, so exactly one of them is shown at any time.
            /// </summary>
            private void BtnShowApp_Click(object sender, RoutedEventArgs e)
            {
                sMain.config.RemoveHiddenApp(_appName, true);
                btnShowApp.Visibility = Visibility.Collapsed;
                btnHideApp.Visibility = Visibility.Visible;
                Utils.menuChanged = true;
            }

            private void BtnHideApp_Click(object sender, RoutedEventArgs e)
            {
                sMain.config.AddHiddenApp(_appName, true);
                btnHideApp.Visibility = Visibility.Collapsed;
                btnShowApp.Visibility = Visibility.Visible;
                Utils.menuChanged = true;
            }


            /// <summary>
            /// Looks up the current position by name each time, because Index is not updated when
            /// rows move.
            /// </summary>
            private void BtnUp_Click(object sender, RoutedEventArgs e)
            {
                int idx = _appNameList.IndexOf(_appName);
                if (idx > 0)
                {
                    SwapItem(idx, idx - 1);
                }
            }

            private void BtnDown_Click(object sender, RoutedEventArgs e)
            {
                int idx = _appNameList.IndexOf(_appName);
                if (idx < _appNameList.Count - 1)
                {
                    SwapItem(idx, idx + 1);
                }
            }

            /// <summary>
            /// t1 and t2 are adjacent, so removing this row at t1 and inserting it at t2 swaps the
            /// two. For example, list [A,B,C] with this row B at 1 moving up: RemoveAt(1) gives
            /// [A,C], Insert(0,B) gives [B,A,C]. The same moves are applied to the panel's
            /// children, which keeps both aligned.
            /// </summary>
            private void SwapItem(int t1, int t2)
            {
                // Both names are read before the list changes, so appReader swaps the same pair.
                String Item1 = _appNameList[t1];
                String Item2 = _appNameList[t2];

                StackPanel sp = (StackPanel)this.Parent;
                // A row not in a panel changes nothing, yet menuChanged is still set below.
                if (sp != null)
                {
                    _appNameList.RemoveAt(t1);
                    sp.Children.Remove(this);
                    _appNameList.Insert(t2, _appName);
                    sp.Children.Insert(t2, this);

                    // Both moved rows may have gained or lost an end position, so every row's up
                    // and down buttons are recomputed.
                    foreach (SettingsItem w in sp.Children)
                    {
                        ToggleItemButtons(w);
                    }

                    Main.appReader.SwapApps(Item1, Item2);
                    Main.appReader.SaveXML();
                }

                Utils.menuChanged = true;
            }

            /// <summary>
            /// The image in the delete button decides the action: the delete image asks to remove,
            /// and the restore image, set by RemoveApp, asks to restore.
            /// </summary>
            private void BtnDelApp_Click(object sender, RoutedEventArgs e)
            {
                setScreen.curItem = this;
                if ((Image)setScreen.curItem.btnDelApp.Content == imgDelete)
                {
                    setScreen.DelAppClicked(_appName);
                }
                else
                {
                    setScreen.RestoreAppClicked(_appName);
                }
            }

            /// <summary>
            /// Passes the display name, so the rename dialog opens with the name the user sees
            /// rather than the prefixed folder name.
            /// </summary>
            private void BtnRenameApp_Click(object sender, RoutedEventArgs e)
            {
                setScreen.curItem = this;
                setScreen.RenameAppClicked(_displayName, _prefix);
            }

            /// <summary>
            /// When bmp1 is shown, the row is expanded. Collapsing shrinks the buttons to height 0,
            /// the row from 48 to 24, and the font from 18 to 14.4. Expanding reverses each value.
            /// The Completed handler also stores the end values as local values on the row and
            /// text.
            /// </summary>
            public void BtnCollapse_Click(object sender, RoutedEventArgs e)
            {
                DoubleAnimation heightAni = new DoubleAnimation();
                DoubleAnimation fontsizeAni = new DoubleAnimation();
                Duration durAni = new Duration(TimeSpan.FromMilliseconds(100));
                if (imgCollapse.Source == setScreen.bmp1)
                {
                    imgCollapse.Source = setScreen.bmp2;
                    tbApp.Margin = new Thickness(8, -4, 0, -4);
                    Utils.ResizeAni(btnHideApp, 32, 0, 50, "Height");
                    Utils.ResizeAni(btnShowApp, 32, 0, 50, "Height");
                    Utils.ResizeAni(btnDelApp, 32, 0, 50, "Height");
                    Utils.ResizeAni(btnRenameApp, 32, 0, 50, "Height");
                    Utils.ResizeAni(btnUp, 20, 0, 50, "Height");
                    Utils.ResizeAni(btnDown, 20, 0, 50, "Height");
                    heightAni = new DoubleAnimation { From = grdHeight, To = 24, Duration = durAni };
                    fontsizeAni = new DoubleAnimation { From = fntSize, To = fntSize * 0.8, Duration = durAni };
                }
                else
                {
                    imgCollapse.Source = setScreen.bmp1;
                    tbApp.Margin = new Thickness(8);
                    Utils.ResizeAni(btnHideApp, 0, 32, 50, "Height");
                    Utils.ResizeAni(btnShowApp, 0, 32, 50, "Height");
                    Utils.ResizeAni(btnDelApp, 0, 32, 50, "Height");
                    Utils.ResizeAni(btnRenameApp, 0, 32, 50, "Height");
                    Utils.ResizeAni(btnUp, 0, 20, 50, "Height");
                    Utils.ResizeAni(btnDown, 0, 20, 50, "Height");
                    heightAni = new DoubleAnimation { From = 24, To = grdHeight, Duration = durAni };
                    fontsizeAni = new DoubleAnimation { From = fntSize * 0.8, To = fntSize, Duration = durAni };
                }
                heightAni.Completed += (obj, ee) =>
                {
                    this.Height = (double)heightAni.To;
                    tbApp.FontSize = (double)fontsizeAni.To;
                };
                this.BeginAnimation(Grid.HeightProperty, heightAni);
                tbApp.BeginAnimation(TextBlock.FontSizeProperty, fontsizeAni);
            }

            /// <summary>
            /// Position at build time; SwapItem does not update it.
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// Renames the folder under base\data to Prefix + Name only when the old folder exists
            /// and the new one does not. For example, Prefix "x" and Name "Mail" target "xMail". A
            /// failed move is swallowed and the row keeps its old name.
            /// </summary>
            public void SetAppName(string Prefix, string Name)
            {
                string pathOldName = _appName;
                string data_path = Path.Combine(_basePath, "data");
                string dirOldName = Path.Combine(data_path, pathOldName);
                string dirNewName = Path.Combine(data_path, Prefix + Name);
                if (Directory.Exists(dirOldName) && !Directory.Exists(dirNewName))
                {
                    try
                    {
                        Directory.Move(dirOldName, dirNewName);
                        _appName = Prefix + Name;
                        _displayName = Name;
                        if (tbApp != null)
                        {
                            tbApp.Text = _displayName;
                        }
                    }
                    catch
                    {
                    }
                }
            }


            /// <summary>
            /// The display name comes from Utils.GetDisplayName, and the prefix is the full name
            /// with that text removed. For example, if the display name of "07 Mail" is "Mail", the
            /// prefix is "07 ". A blank display name falls back to the full name with no prefix.
            /// </summary>
            public SettingsItem(int index, string appName)
            {
                _appName = appName;
                Index = index;

                _displayName = Utils.GetDisplayName(appName);
                if (!string.IsNullOrWhiteSpace(_displayName))
                {
                    _prefix = _appName.Replace(_displayName, "");
                }

                if (string.IsNullOrWhiteSpace(_displayName))
                {
                    _displayName = appName;
                }

                this.Margin = new Thickness(0);
                this.Height = this.Height;
                // Alternating stripes by Index: even rows are white, odd rows are light grey.
                this.Background = (index % 2 == 0 ? Brushes.White : new SolidColorBrush(Color.FromArgb(255, 240, 240, 240)));

                tbApp = new TextBlock { Text = _displayName, Margin = new Thickness(8) };
                tbApp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                tbApp.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                tbApp.FontSize = fntSize;
                this.Children.Add(tbApp);

                spApp = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right, Margin = new Thickness(4) };
                this.Children.Add(spApp);

                // The images come from setScreen's bitmaps, so LoadButtonImages must have run.
                // Buttons are appended in this order, which is also their left-to-right order: up,
                // down, edit, delete, hide, show, collapse.
                imgUp = new Image { Source = setScreen.bmp3 };
                btnUp = AddButton(imgUp, 24, 24);
                btnUp.Margin = new Thickness(0, 8, 0, 8);

                imgDown = new Image { Source = setScreen.bmp4 };
                btnDown = AddButton(imgDown, 24, 24);
                btnDown.Margin = new Thickness(0, 8, 0, 8);

                imgEdit = new Image { Source = setScreen.bmpEdit };
                btnRenameApp = AddButton(imgEdit, 40, 32);

                imgDelete = new Image { Source = setScreen.bmpDelete };
                // imgRestore is not placed in any button here. RemoveApp swaps it into btnDelApp
                // to mark the row as removed.
                imgRestore = new Image { Source = setScreen.bmpRestore };
                btnDelApp = AddButton(imgDelete, 40, 32);

                imgHide = new Image { Source = setScreen.bmpHide };
                btnHideApp = AddButton(imgHide, 40, 32);

                imgShow = new Image { Source = setScreen.bmpShow };
                btnShowApp = AddButton(imgShow, 40, 32);

                imgCollapse = new Image { Source = setScreen.bmp1 };
                btnCollapse = AddButton(imgCollapse, 20, 20);
                btnCollapse.Margin = new Thickness(4, -8, 4, -8);
                btnCollapse.Click += new RoutedEventHandler(BtnCollapse_Click);

                btnDelApp.Click += new RoutedEventHandler(BtnDelApp_Click);
                btnRenameApp.Click += new RoutedEventHandler(BtnRenameApp_Click);
                btnUp.Click += new RoutedEventHandler(BtnUp_Click);
                btnDown.Click += new RoutedEventHandler(BtnDown_Click);
                btnHideApp.Click += new RoutedEventHandler(BtnHideApp_Click);
                btnShowApp.Click += new RoutedEventHandler(BtnShowApp_Click);

                btnHideApp.Width = 40;
                // In Basic edit level only delete, hide or show, and collapse remain. AddFiles may
                // later override this for the up, down and rename buttons.
                if (Main.EditLevel == "Basic")
                {
                    btnRenameApp.Visibility = Visibility.Collapsed;
                    btnUp.Visibility = Visibility.Collapsed;
                    btnDown.Visibility = Visibility.Collapsed;
                }

                // Only one of hide and show is visible, chosen by the app's current hidden state
                // in the config.
                if (sMain.config.IsAppHidden(appName))
                {
                    btnHideApp.Visibility = Visibility.Collapsed;

                }
                else
                {
                    btnShowApp.Visibility = Visibility.Collapsed;
                }
            }

            /// <summary>
            /// Each button is appended to spApp, so the order of creation is the order on screen.
            /// </summary>
            private Button AddButton(Image img, int width = 40, int height = 32)
            {
                Button btn = new Button { Content = img, Width = width, Height = height, Background = Brushes.White, Foreground = Brushes.Black, BorderBrush = Brushes.Black, HorizontalAlignment = System.Windows.HorizontalAlignment.Right, Margin = new Thickness(4), IsEnabled = true };
                spApp.Children.Add(btn);
                return btn;
            }
        }

        private void AddView()
        {
        }

        private void InputAddViewName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void BtnAddViewIcon_Click(object sender, RoutedEventArgs e)
        {
        }

        private void LoadDefaultViewIcon()
        {
        }

        private void BtnAddViewCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Each install step runs only when the previous one returned true. installPath and the
        /// file names are set before the download because the download chain saves files there and
        /// reads them back.
        /// </summary>
        private void BtnAddViewOK_Click(object sender, RoutedEventArgs e)
        {
            if (CreateViewFolders())
            {
                if (AddViewIcon())
                {
                    installPath = newViewDir;
                    exeName = AppType + ".exe";
                    exxName = AppType + ".exx";
                    DownloadExxFile();
                }
            }
        }

        private bool CreateViewFolders()
        {
            return false;
        }

        /// <summary>
        /// Clears the existing view so it can be overwritten. The delete is repeated with 100 ms
        /// pauses until Directory.Exists reports the folder gone. Then the app is removed from
        /// appReader, _appNameList and the panel row at the same index, which relies on those lists
        /// being aligned.
        /// </summary>
        private void BtnDialogYesReplaceView_Click(object sender, RoutedEventArgs e)
        {
            SettingsDialog.HideDialog();
            try
            {
                while (Directory.Exists(newViewDir))
                {
                    Directory.Delete(newViewDir, true);
                    Thread.Sleep(100);
                }
                if (Main.appReader != null)
                {
                    Main.appReader.RemoveAppFromList(appName);
                    Main.appReader.SaveXML();
                }
                int idx = _appNameList.IndexOf(appName);
                if (idx >= 0)
                {
                    _appNameList.RemoveAt(idx);
                    Main.SetScreen.spApps.Children.RemoveAt(idx);
                }
                doOverwrite = true;
            }
            catch (Exception eDialogYes)
            {
                // On failure the error is reported with code 888, and an OK dialog is shown whose
                // button runs the No handler, which clears doOverwrite.
                BugReporter.ReportBug(888, newViewDir, eDialogYes, "");
                SettingsDialog.tbDialog.Text = Main.Translate("OverwriteProblem");
                SettingsDialog.lblDialog.Text = "---   " + appName + "   ---";
                SettingsDialog.btnDialogYes.Visibility = Visibility.Visible;
                SettingsDialog.ShowOKDialog(BtnDialogNoReplaceView_Click);
            }
        }


        private void BtnDialogNoReplaceView_Click(object sender, RoutedEventArgs e)
        {
            doOverwrite = false;
            SettingsDialog.HideDialog();
        }

        /// <summary>
        /// Moves an icon file picked earlier into data\icon.png. With no such file, it crops the
        /// icon bitmap to a square at that path instead. Any exception, such as icon.png already
        /// existing for File.Move, is reported with code 886, and false stops the install chain.
        /// </summary>
        private bool AddViewIcon()
        {
            try
            {
                string dataDir = Path.Combine(newViewDir, "data");
                string destImage = Path.Combine(dataDir, "icon.png");

                if (File.Exists(tmpIconPath))
                {
                    File.Move(tmpIconPath, destImage);
                }
                else
                {
                    Utils.CropImageToSquare(icon, destImage, true);
                }
                return true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(886, tmpIconPath, e, "");
                return false;
            }
        }

        private void FinalizeViewInstall()
        {
        }

        private void BtnDialogFinalizeView_Click(object sender, RoutedEventArgs e)
        {
            SettingsDialog.HideDialog();
        }


        /// <summary>
        /// Loads the images from the application's embedded resources. ShowButtons calls it once,
        /// guarded by bmp1 being null.
        /// </summary>
        private void LoadButtonImages()
        {
            bmp1 = Utils.LoadResource("pack://application:,,,/Resources/pijl1.png");
            bmp2 = Utils.LoadResource("pack://application:,,,/Resources/pijl2.png");
            bmp3 = Utils.LoadResource("pack://application:,,,/Resources/pijl3.png");
            bmp4 = Utils.LoadResource("pack://application:,,,/Resources/pijl4.png");
            bmpShow = Utils.LoadResource("pack://application:,,,/Resources/btn_set_show.png");
            bmpHide = Utils.LoadResource("pack://application:,,,/Resources/btn_set_hide.png");
            bmpDelete = Utils.LoadResource("pack://application:,,,/Resources/btn_set_delete.png");
            bmpRestore = Utils.LoadResource("pack://application:,,,/Resources/btn_set_restore.png");
            bmpEdit = Utils.LoadResource("pack://application:,,,/Resources/btn_set_edit.png");
        }
        /// <summary>
        /// Fading in the loader overlay hides nothing else. Its IsVisibleChanged handler rebuilds
        /// the list when it closes.
        /// </summary>
        private void BtnZentaTra_Click(object sender, RoutedEventArgs e)
        {
            Utils.Show(ttLoader, 0.3);
        }

        private void BtnAppMaker_Click(object sender, RoutedEventArgs e)
        {
            sMain.DoShowAppInstall();
        }

        private void BtnAddApp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnAddMenu_Click(object sender, RoutedEventArgs e)
        {
        }

        
       
        private void AddView_Click(object sender, RoutedEventArgs e)
        {
            AppType = "";
            if (AppType == "MapView")
            {
                AddMapView();
            }
            else
            {
                AddView();
            }
        }

        private void AddMapView()
        {
        }

        /// <summary>
        /// Starts the download chain with the packed .exx file. UseExxFile and DownloadExeFile are
        /// the two callbacks. DownloadExeFile in turn passes FinalizeViewInstall and FailExeFile,
        /// so the chain ends at one of those.
        /// </summary>
        private void DownloadExxFile()
        {
            WebUtils.DownloadFile(exxName, sourcePath, installPath, exxName, UseExxFile, DownloadExeFile, false);
        }

        private void DownloadExeFile()
        {
            WebUtils.DownloadFile(exeName, sourcePath, installPath, exeName, FinalizeViewInstall, FailExeFile, false);
        }

        /// <summary>
        /// Unblocks the downloaded .exx, unpacks it into the .exe at the same install path, deletes
        /// the .exx, and finalises. An exception is reported with code 206 and finalisation is
        /// skipped.
        /// </summary>
        private void UseExxFile()
        {
            try
            {
                string exxPath = System.IO.Path.Combine(installPath, exxName);
                string exePath = System.IO.Path.Combine(installPath, exeName);
                WebUtils.UnblockFile(exxPath);
                ImagePacker.UnpackFile(exxPath, exePath);
                Utils.DeleteFile(exxPath);

                FinalizeViewInstall();
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(206, e);
                return;
            }

        }

        private void FailExeFile()
        {
            BugReporter.ReportBug(221, exxName);
        }

        /// <summary>
        /// Only hides the panel. Settings are saved as each option changes, not here.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// IsVisibleChanged fires on both showing and hiding. The handler acts only after the
        /// loader becomes non-visible and only when menuChanged is set, and rebuilds from
        /// _appNameList. The flag is not reset here.
        /// </summary>
        private void TtLoader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ttLoader.Visibility != System.Windows.Visibility.Visible)
            {
                if (Utils.menuChanged)
                {
                    AddFiles(_appNameList);
                }
            }
        }

        private void AppInstaller_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (appInstaller.Visibility != System.Windows.Visibility.Visible)
            {
                if (Utils.menuChanged)
                {
                    AddFiles(_appNameList);
                }
            }
        }

        private void GrdAddView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void BtnEditToggle_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Saves the setting first, then starts or stops the monitor. Turning it off also clears
        /// the monitor flag in every other menu config.
        /// </summary>
        private void CbMonitor_Click(object sender, RoutedEventArgs e)
        {
            sMain.config.MonitorEnabled = cbMonitor.IsChecked.Value;
            sMain.config.SaveXMLSettings("");
            if (sMain.config.MonitorEnabled)
            {
                sMain.StartMonitor();
            }
            else
            {
                sMain.KillMonitor();
                DisableAllMonitors();
            }
        }

        /// <summary>
        /// Finds each MenuConfig.xml from the config file's folder. Every file that
        /// Utils.CheckForMapView does not flag gets MonitorEnabled false and is saved.
        /// </summary>
        private void DisableAllMonitors()
        {
            string rootMenuDir = Path.GetDirectoryName(Utils.GetConfigFilePath());

            SortedDictionary<string, FileInfo> files = FileScanner.FindFile(Path.GetDirectoryName(Utils.GetConfigFilePath()), "MenuConfig.xml", 0,false);
            foreach (var kvp in files)
            {
                var file = kvp.Value;
                string filePath = file.FullName;
                if (!Utils.CheckForMapView(filePath))
                {
                    ConfigReader config2 = new ConfigReader(filePath, false);
                    config2.MonitorEnabled = false;
                    config2.SaveXMLSettings("");
                }
            }
        }

        private void CbShell_Click(object sender, RoutedEventArgs e)
        {
            // Comparing with true maps an indeterminate (null) check state to false.
            sMain.config.ShellEnabled = cbShell.IsChecked == true;
            sMain.config.SaveXMLSettings("");
        }
        /// <summary>
        /// Any of these checkboxes copies all of them into the config on each click. ShowTime can
        /// only be edited while ShowDate is on. The restart label fades in because these options
        /// take effect after a restart.
        /// </summary>
        private void CbConfig_Click(object sender, RoutedEventArgs e)
        {
            sMain.config.CloseButtons = cbCloseButtons.IsChecked.Value;
            sMain.config.VolumeVisible = cbVolumeButtons.IsChecked.Value;
            sMain.config.ModeVisible = cbSettingsButtons.IsChecked.Value;
            sMain.config.InfoVisible = cbInfoButtons.IsChecked.Value;
            sMain.config.ShutDownVisible = cbShutDownButton.IsChecked.Value;
            sMain.config.RoundIcon = cbRoundIcon.IsChecked.Value;
            sMain.config.RoundText = cbRoundText.IsChecked.Value;
            sMain.config.UseCamera = cbUseCamera.IsChecked.Value;
            sMain.config.ShowDate = cbShowDate.IsChecked.Value;
            cbShowTime.IsEnabled = sMain.config.ShowDate;
            sMain.config.ShowMenuName = cbShowMenuName.IsChecked.Value;
            sMain.config.ShowTime = cbShowTime.IsChecked.Value;
            sMain.config.ShutDownCodeVisible = cbShowShutDownCode.IsChecked.Value;
            Utils.FadeTo(lblRestart, 1, 1);
            sMain.config.SaveXMLSettings("");
        }
        private void BtnDialogYesRemove_Click(object sender, RoutedEventArgs e)
        {
            SettingsDialog.HideDialog();
            RemoveApp();
        }

        private void BtnDialogYesRestore_Click(object sender, RoutedEventArgs e)
        {
            SettingsDialog.HideDialog();
            RestoreApp();
        }

        private void BtnDialogNo_Click(object sender, RoutedEventArgs e)
        {
            SettingsDialog.HideDialog();
        }

        private void BtnBackground_Click(object sender, RoutedEventArgs e)
        {
            string fileSpec = "Image files|*.jpg;*.jpeg;*.png";
            // A null result means the picker was cancelled, and the existing background is left as
            // it was.
            string[] fileNames = Utils.PickImageFiles(BtnBackground.Content as string, fileSpec);
            if (fileNames != null)
            {
                sMain.DeleteBackgroundImages();
                // A single image keeps its own file name and overwrites any file of that name.
                // Several images become background0.jpg, background1.jpg and so on, whatever their
                // type. For example, three files give background0.jpg to background2.jpg, and the
                // template "background?.jpg" itself is stored as the file name.
                if (fileNames.Length == 1)
                {
                    string imagePath = fileNames[0];
                    string imageName = Path.GetFileName(imagePath);
                    string destPath = Path.Combine(Main.DataDir, imageName);
                    File.Copy(imagePath, destPath, true);
                    sMain.config.BackGroundImageFileName = imageName;
                    sMain.config.SaveXMLConfig();
                    sMain.LoadBackgroundImage(destPath);
                }
                else
                {
                    string template = "background?.jpg";
                    int i = 0;
                    foreach (var imagePath in fileNames)
                    {
                        string destPath = Path.Combine(Main.DataDir, template.Replace("?", i.ToString()));
                        File.Copy(imagePath, destPath);
                        i++;
                    }
                    sMain.config.BackGroundImageFileName = template;
                    sMain.config.SaveXMLConfig();
                    sMain.InitBackground(sMain.config.BackGroundImageLocation);
                }
            }
        }

        /// <summary>
        /// Opens the rename dialog with the name already filled in. Confirming runs
        /// BtnDialogOKRename_Click, and cancelling only hides the dialog.
        /// </summary>
        public void RenameAppClicked(string appName, string Prefix)
        {
            SettingsDialog.tbDialog.Text = Main.Translate("txtChangeAppName");
            SettingsDialog.tbxDialog.Text = appName;
            SettingsDialog.tbxDialog.Visibility = Visibility.Visible;
            curAppName = appName;
            SettingsDialog.ShowOKCancelDialog(BtnDialogOKRename_Click, BtnDialogNo_Click);
        }


        /// <summary>
        /// The text box is read after the dialog hides, so the typed value is still available. The
        /// rename is logged as "old display name|new name" before it is applied to curItem.
        /// </summary>
        private void BtnDialogOKRename_Click(object sender, RoutedEventArgs e)
        {
            SettingsDialog.tbxDialog.Visibility = Visibility.Collapsed;
            SettingsDialog.HideDialog();
            _renamedApps.Add(Utils.GetDisplayName(curAppName) + "|" + SettingsDialog.tbxDialog.Text);

            ChangeName(curItem, SettingsDialog.tbxDialog.Text);
        }

        /// <summary>
        /// The index is looked up before the rename, because _appNameList is searched by the old
        /// name. appReader is renamed and saved even when the name is not in the list.
        /// </summary>
        public void ChangeName(SettingsItem wItem, string newName)
        {
            int idx = _appNameList.IndexOf(wItem._appName);
            Main.appReader.ChangeName(wItem._appName, newName);
            Main.appReader.SaveXML();
            wItem._appName = newName;
            wItem.tbApp.Text = newName;
            if (idx >= 0)
            {
                _appNameList[idx] = newName;
            }

            Utils.menuChanged = true;
        }

        /// <summary>
        /// Opens a yes/no dialog naming the app. Only Yes reaches RemoveApp.
        /// </summary>
        public void DelAppClicked(string appName)
        {
            SettingsDialog.tbxDialog.Visibility = Visibility.Collapsed;
            SettingsDialog.tbDialog.Text = Main.Translate("txtDeleteApp");
            SettingsDialog.lblDialog.Text = "---   " + Utils.GetDisplayName(appName) + "   ---";
            curAppName = appName;
            SettingsDialog.btnDialogYes.Visibility = Visibility.Visible;
            SettingsDialog.ShowYesNoDialog(BtnDialogYesRemove_Click, BtnDialogNo_Click);
        }

        public void RestoreAppClicked(string appName)
        {
            SettingsDialog.tbDialog.Text = Main.Translate("txtRestoreApp");
            SettingsDialog.lblDialog.Text = "---   " + Utils.GetDisplayName(appName) + "   ---";
            curAppName = appName;
            SettingsDialog.btnDialogYes.Visibility = Visibility.Visible;
            SettingsDialog.ShowYesNoDialog(BtnDialogYesRestore_Click, BtnDialogNo_Click);
        }


        /// <summary>
        /// Accepts a base path with or without a trailing "data". For example, "root" gives
        /// "root\data", and "root\data" is returned unchanged.
        /// </summary>
        private string GetDataPath()
        {
            string datapath = _basePath;
            if (!datapath.EndsWith("data"))
            {
                datapath = Path.Combine(_basePath, "data");
            }
            return datapath;
        }


        /// <summary>
        /// The tmp folder is a sibling of data and is created on demand. For example, "root\data"
        /// and "root" both give "root\tmp".
        /// </summary>
        private string GetTmpPath()
        {
            string tmpPath = _basePath;
            if (tmpPath.EndsWith("data"))
            {
                tmpPath = Path.GetDirectoryName(tmpPath);
            }
            tmpPath = Path.Combine(tmpPath, "tmp");
            if (!Directory.Exists(tmpPath))
            {
                Directory.CreateDirectory(tmpPath);
            }
            return tmpPath;
        }

        /// <summary>
        /// Removal moves the folder aside rather than deleting it, so RestoreApp can move it back.
        /// If the data folder does not exist, nothing happens.
        /// </summary>
        private void RemoveApp()
        {
            string datapath = Path.Combine(GetDataPath(), curAppName);
            string tmppath = Path.Combine(GetTmpPath(), curAppName);

            if (!Directory.Exists(datapath))
            {
                return;
            }

            // Never overwrites an earlier removal. For example, with tmp\Mail and tmp\Mail_1
            // present, this picks tmp\Mail_2. RestoreApp takes the highest suffix.
            if (Directory.Exists(tmppath))
            {
                int i = 1;
                string tmppath2 = tmppath + "_" + i;
                while (Directory.Exists(tmppath2))
                {
                    i++;
                    tmppath2 = tmppath + "_" + i;
                }
                tmppath = tmppath2;
            }
            // Records the last stage reached, so the outer report with code 852 shows where an
            // unexpected exception occurred.
            int step = 0;
            try
            {
                // A failed move is reported and the removal stops, so the item stays listed with
                // its folder in place.
                try
                {
                    Directory.Move(datapath, tmppath);
                    
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(854, curAppName + " - From: " + datapath + " To: " + tmppath, e, "");
                    return;
                }
                step = 1;

                SettingsDialog.tbDialog.Text = Main.Translate("txtAppDeleted");
                SettingsDialog.btnDialogYes.Visibility = Visibility.Collapsed;
                try
                {
                    SettingsDialog.HideDialog();
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(855, e);
                }
                step = 2;

                SettingsDialog.ShowOKDialog(BtnDialogNo_Click);

                // The row stays in the list but is dimmed. Delete turns into restore, and every
                // other button stops taking clicks.
                curItem.Opacity = 0.5;
                curItem.btnDelApp.Content = curItem.imgRestore;
                curItem.btnShowApp.IsHitTestVisible = curItem.btnRenameApp.IsHitTestVisible = curItem.btnHideApp.IsHitTestVisible = curItem.btnDown.IsHitTestVisible = curItem.btnUp.IsHitTestVisible = false;
                step = 3;
                string tmpString = "";
                try
                {
                    if (sMain.config.ApplistEnabled)
                    {
                        // The index into _appNameList, less the earlier rows already removed from
                        // appReader, is used as the index into appReader, so both lists must keep
                        // the same order. SwapItem and ChangeName keep them in step.
                        int k = _appNameList.IndexOf(curAppName);
                        // Rows whose delete button already shows the restore image count as
                        // removed.
                        int removedBefore = 0;
                        for (int j = 0; j < k && j < spApps.Children.Count; j++)
                        {
                            SettingsItem prev = spApps.Children[j] as SettingsItem;
                            if (prev != null && prev.btnDelApp.Content == prev.imgRestore)
                            {
                                removedBefore++;
                            }
                        }
                        // For example, list [A,B,C] with A removed earlier: removing C gives k 2,
                        // minus 1 removed before it, so appReader index 1.
                        k -= removedBefore;
                        if (k >= 0)
                        {
                            string name = Main.appReader.AppName(k);
                            string path = Main.appReader.AppPath(k);
                            string exe = Main.appReader.AppExe(k);
                            string icon = Main.appReader.AppIconPath(k);
                            tmpString = name + "|" + path + "|" + exe + "|" + icon + "|";
                            _deletedApps.Add(tmpString);
                        }
                    }
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(855, curAppName + " - " + tmpString, e, "");
                }
                step = 4;
                try
                {
                    if (sMain.config.ApplistEnabled)
                    {
                        // Removal from appReader is by name and happens after the record is taken,
                        // so the index lookup above still sees the entry.
                        Main.appReader.RemoveAppFromList(curAppName);
                        Main.appReader.SaveXML();
                    }
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(856, curAppName, e, "");
                }
                step = 5;
                Utils.menuChanged = true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(852, curAppName + " - step: " + step, e, "");
                MessageBox.Show(Main.Translate("txtDeleteErrorMessage") + " -- " + curAppName + " --.\n\n" + Main.Translate("txtDeleteErrorAdvice"));
            }
        }


        /// <summary>
        /// Moves the most recent copy in tmp back into data and returns the row to its normal
        /// state. A missing tmp folder or an existing data folder makes Directory.Move throw, which
        /// is reported with code 853.
        /// </summary>
        private void RestoreApp()
        {
            string datapath = Path.Combine(GetDataPath(), curAppName);
            string tmppath = Path.Combine(GetTmpPath(), curAppName);

            if (Directory.Exists(tmppath))
            {
                // Scan for version or _1, _2 etc.
                int i = 1;
                // The probe looks for the suffixed siblings "Name_1", "Name_2" and so on that
                // RemoveApp makes.
                string tmppath2 = tmppath + "_" + i;
                while (Directory.Exists(tmppath2))
                {
                    i++;
                    tmppath2 = tmppath + "_" + i;
                }

                // The loop stops at the first missing suffix, so stepping back one gives the
                // highest existing one. For example, with Mail_1 and Mail_2 present, i ends at 3
                // and drops to 2. With none present, i becomes 0 and the plain tmp\Mail is used.
                i--;
                tmppath2 = tmppath + "_" + i;
                if (i > 0)
                {
                    tmppath = tmppath2;
                }
            }
            try
            {
                Directory.Move(tmppath, datapath);
                SettingsDialog.tbDialog.Text = Main.Translate("txtAppRestored");
                SettingsDialog.btnDialogYes.Visibility = Visibility.Collapsed;
                SettingsDialog.HideDialog();
                SettingsDialog.ShowOKDialog(BtnDialogNo_Click);

                curItem.Opacity = 1;
                curItem.btnDelApp.Content = curItem.imgDelete;
                curItem.btnShowApp.IsHitTestVisible = curItem.btnRenameApp.IsHitTestVisible = curItem.btnHideApp.IsHitTestVisible = curItem.btnDown.IsHitTestVisible = curItem.btnUp.IsHitTestVisible = true;

                // Uses the last record that starts with curAppName. Records made by RemoveApp
                // split into five parts, the last one empty, so s[3] holds the icon path.
                int k = -1;
                for (int i2 = 0; i2 < _deletedApps.Count; ++i2)
                {
                    if (_deletedApps[i2].StartsWith(curAppName))
                    {
                        k = i2;
                    }
                }
                if (k > -1)
                {
                    string[] s = _deletedApps[k].Split('|');
                    _deletedApps.RemoveAt(k);
                    if (s.Length > 2)
                    {
                        Main.appReader.CreateApp(appName: s[0], appPath: s[1], appExe: s[2], iconPath: s[3]);
                        Main.appReader.SaveXML();
                    }
                }
            }
            catch(Exception e)
            {
                BugReporter.ReportBug(853, curAppName, e);
            }
        }
    }
}
