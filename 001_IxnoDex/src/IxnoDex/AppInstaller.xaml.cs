/*
 * Logs a user into a licence server, lists the apps that account may install under collapsible
 * category headers, and installs the selected app into its own folder under the data directory. On
 * login, the credentials and a hash are posted as a form, and the XML reply is parsed into AppData
 * entries in LstNewApps, each tied to a Label in LvApps. Installing goes from a confirmation
 * dialog to InstallApp, which picks a per-type routine from AppType(); each routine creates the
 * folders, fetches the executable, and queues content files in DownloadFileList. Those files
 * download one at a time, each completed download calling LoadNext, until FinalizeInstall
 * registers the app or AbortInstall reports a failure. The steps share state through fields
 * (SelAppData, installPath, dataPath, contentPath, loadPath, DownloadFileList, fileCount,
 * InstallResult), so later steps depend on earlier ones having set them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml;
using Diag = System.Diagnostics;
using Input = System.Windows.Input;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for AppInstaller.xaml
    /// </summary>
    public partial class AppInstaller : UserControl
    {
        #region Variables and Properties

        /// <summary>
        /// Expression-bodied property, so Utils.ServerUrl runs on every read; it is the remote
        /// folder for the .exx/.exe downloads, the "&lt;AppType&gt;.txt" extra-file list, and (with
        /// the app type appended) the files queued with a "#" prefix.
        /// </summary>
        string sourcePath => Utils.ServerUrl("https://www.appvendor.example/appmaker/download/");

        private ViewConfigReader viewDataFile;
        /// <summary>
        /// Reset by InitInstall and set once the user has been shown the replace prompt, so a
        /// second Yes on an existing folder installs instead of asking again.
        /// </summary>
        private bool _OverwriteConfirmed = false;

        /// <summary>
        /// Set by InstallApp from the app type, e.g. type "PdfView" gives "PdfView.exe" and
        /// "PdfView.exx".
        /// </summary>
        private string exeName, exxName;
        /// <summary>
        /// Remote folder that non-"#" content files are fetched from; ReadViewConfigFiles,
        /// InitViewDownload and DownloadZentaTraContentFiles each overwrite it before their
        /// downloads start.
        /// </summary>
        private string loadPath = "";
        /// <summary>
        /// Set by InitInstall to the data directory plus the cleaned app name; every install step
        /// builds its paths from it.
        /// </summary>
        private string installPath = "";
        /// <summary>
        /// Set by CreateDirectories to installPath\data, or installPath\resources when called for a
        /// game.
        /// </summary>
        private string dataPath = "";
        /// <summary>
        /// Always dataPath\content after CreateDirectories; ordinary content files are saved here.
        /// </summary>
        private string contentPath = "";
        private string resPath = "";
        /// <summary>
        /// Index of the DownloadFileList entry currently downloading; LoadNext advances it after
        /// each completed file.
        /// </summary>
        private int fileCount;
        /// <summary>
        /// Holds "ok" or a message; BtnDialogYesInstall_Click and BtnDialogNo_Click show it in a
        /// MessageBox only when it is longer than two characters, which keeps "ok" silent but shows
        /// "fail" or any translated error.
        /// </summary>
        private string InstallResult = "ok";

        /// <summary>
        /// Entries starting with "#" are extra program files fetched from sourcePath/AppType into
        /// installPath; other entries are content files fetched from loadPath into contentPath, and
        /// entries without an extension are skipped.
        /// </summary>
        List<string> DownloadFileList;
        /// <summary>
        /// Cleared by LoadExtraFiles before the list download and set by ReadExtraFiles once the
        /// list has been processed; LoadExtraFiles polls it.
        /// </summary>
        private bool extraFilesRead;

        private string StrStartDownload = "Ready to download";
        private readonly string _dataFolder = "data";
        private readonly string _resourcesFolder = "resources";
        private readonly string _contentFolder = "content";
        private ZentaTraConfigReader ttConfig;
        private int tileNum;

        /// <summary>
        /// Prefix for the XPath expressions run against NewAppDoc; combined with the paths below,
        /// e.g. "data/content/" + "viewmaker/pdfview/item".
        /// </summary>
        private readonly string pathRoot = "data/content/";
        private readonly string pathZentaTras = "zentatras/zentatra";
        private readonly string pathExtraZentaTras = "extrazentatras/zentatra";
        private readonly string pathViewMaker = "viewmaker";
        private readonly string pathWebViews = "viewmaker/webview/item";
        private readonly string pathPdfViews = "viewmaker/pdfview/item";
        private readonly string pathSlideViews = "viewmaker/slideview/item";
        private readonly string pathVideoViews = "viewmaker/videoview/item";
        private readonly string pathGameMaker = "gamemaker";
        private readonly string pathMemorys = "gamemaker/memory/item";
        private readonly string pathCombiGames = "gamemaker/klikspel/item";
        /// <summary>
        /// Attribute names read from the server XML: name and config on each item node, root on the
        /// viewmaker and gamemaker nodes.
        /// </summary>
        private readonly string attName = "name";
        private readonly string attConfig = "config";
        private readonly string attRoot = "root";
        private XmlDocument NewAppDoc;

        public BitmapImage bmpShow;
        public BitmapImage bmpHide;
        public BitmapImage bmpShowHide;

        /// <summary>
        /// Default messages that InitLanguage overwrites with translations; the handlers compare
        /// lblError.Text with these entries, so index 1 means an empty name, 2 an empty password, 3
        /// a too-short name, 0 a short server reply, 5 an empty reply and 6 an XML processing
        /// error.
        /// </summary>
        private readonly string[] strError = { "Er is iets misgegaan bij het inloggen. Probeer het nog een keer.", "Vul in het bovenste vak het e-mailadres in.", "Vul in het onderste vak het wachtwoord in.", "Het e-mailadres is ongeldig.", "Er is iets misgegaan bij het laden. Probeer het nog een keer.", "Het ophalen van de gegevens is mislukt. Probeer het nog een keer.", "Het verwerken van de gegevens is mislukt. Probeer het nog een keer." };
        /// <summary>
        /// Set when the server reply contains an error node and cleared when a full list arrives;
        /// while it is set, any password edit hides the error label.
        /// </summary>
        private bool accountError = false;

        /// <summary>
        /// Set to LvNewApps in LoginButton_Click before the server call; all list building and
        /// toggling goes through this field, so it must be assigned before LoadData runs.
        /// </summary>
        private ListView LvApps;
        /// <summary>
        /// Prefix put in front of each item's config attribute; CreateList resets it to "" first,
        /// so ZentaTra items get no prefix, and it then takes the viewmaker or gamemaker root.
        /// </summary>
        private string RootDownloadPath = "";

        public string MenuConfigPath = "";
        /// <summary>
        /// Height of an app label, taken from the first label that is collapsed and used as the
        /// target height when labels are expanded again.
        /// </summary>
        private double AppItemHeight = 0;
        /// <summary>
        /// Entry chosen for installation; set in InitInstall and read by AppType() and by every
        /// install step.
        /// </summary>
        private AppData SelAppData;
        private bool LanguageLoaded = false;

        /// <summary>
        /// On-screen keyboard process started by BtnOSK_Click and ended by HideOSK.
        /// </summary>
        private Diag.Process OSKProc;
        /// <summary>
        /// One AppData per listed app or option, rebuilt by InitializeData on each successful login
        /// reply.
        /// </summary>
        private List<AppData> LstNewApps;
        public bool KeyboardCaught = false;
        public string currentNameContent;

        /// <summary>
        /// Used to refer to Main window from the other windows
        /// DO NOT set it from xaml
        /// </summary>
        public static Main aMain;

        #endregion Variables and Properties

        #region Constructor and Init

        public AppInstaller()
        {
            InitializeComponent();
            // The rest of the setup waits for Loaded, when the named controls from the XAML are in
            // the tree.
            Loaded += AppInstaller_Loaded;
        }

        public void AppInstaller_Loaded(object sender, RoutedEventArgs e)
        {
            IsVisibleChanged += AppInstaller_IsVisibleChanged;

            // fallback method
            string oskPath = Environment.SystemDirectory + "\\osk.exe";
            // BtnOSK_Click starts osk.exe from this same system folder, so the button is collapsed
            // when the file is not there.
            if (!File.Exists(oskPath))
            {
                btnOSK.Visibility = Visibility.Collapsed;
            }

            // InitLanguage is guarded by LanguageLoaded, so the texts are translated only on the
            // first Loaded event.
            InitLanguage();
        }
        private void InitLanguage()
        {
            if (!LanguageLoaded)
            {
                TbTitle.Text = Main.Translate("AppMakerTitle");
                TbCaption.Text = Main.Translate("AppMakerCaption");
                TbLogin.Text = Main.Translate("Login");
                LblAccount.Text = Main.Translate("Account") + ":";
                LblAccountHint.Text = Main.Translate("AccountHint");
                LblPassword.Text = Main.Translate("Password") + ":";
                BtnLogin.Content = Main.Translate("LoginButton");
                BtnLogout.Content = Main.Translate("LogoutButton");
                BtnInstall.Content = Main.Translate("InstallButton");
                BtnFinished.Content = Main.Translate("Finished");
                BtnShowAppList.Content = Main.Translate("ShowAppList");


                // The translated strings replace the defaults in place; the equality checks
                // against lblError.Text in the text-change handlers rely on these exact strings.
                strError[0] = Main.Translate("LoginError1");
                strError[1] = Main.Translate("LoginError2");
                strError[2] = Main.Translate("LoginError3");
                strError[3] = Main.Translate("LoginError4");
                strError[4] = Main.Translate("LoginError5");
                strError[5] = Main.Translate("DataError1");
                strError[6] = Main.Translate("DataError2");

                tbNewApps.Text = Main.Translate("AvailableApps");
                LanguageLoaded = true;
            }
        }
        #endregion Constructor and Init

        #region Login and Installation

        private void ReadContentFiles()
        {
            // Reads the view config and starts its downloads for the two view types named here;
            // any other type leaves InstallResult untouched.
            if (AppType() == "PdfView")
            {
                if (!ReadViewConfigFiles()) InstallResult = Main.Translate("DownloadError3");
            }
            if (AppType() == "WebView")
            {
                if (!ReadViewConfigFiles()) InstallResult = Main.Translate("DownloadError3");
            }
        }

        private void Tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Applies only to the name box: the first time its text ends with "m", KeyboardCaught
            // is set and the text is put back to currentNameContent; later edits pass through.
            if (sender == tbName)
            {
                if (!KeyboardCaught && tbName.Text.EndsWith("m"))
                {
                    KeyboardCaught = true;
                    tbName.Text = currentNameContent;
                }
            }
            // Hides the error only when it is the empty-password message; other errors stay
            // visible while the name is edited.
            if (lblError.Text == strError[2])
            {
                Utils.Hide(lblError, 0.5);
            }
        }
        /// <summary>
        /// Hides the empty-name message, the invalid-name message once CheckUserName passes again,
        /// or a server account error, as soon as the password changes.
        /// </summary>
        private void TbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (lblError.Text == strError[1])
            {
                Utils.Hide(lblError, 0.5);
            }
            else if (lblError.Text == strError[3] && CheckUserName())
            {
                Utils.Hide(lblError, 0.5);
            }
            else if (accountError)
            {
                Utils.Hide(lblError, 0.5);
            }
        }
        private void LogoutButton_Click(object sender, RoutedEventArgs e)
        {
            Utils.Hide(GrdNewApps, 0.5);
            Utils.Show(grdLogin, 0.5);
        }
        /// <summary>
        /// Clears the status text and re-arms the one-shot focus handler on each visibility change;
        /// without internet access, login is disabled and a translated message is shown.
        /// </summary>
        private void AppInstaller_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TbMessage.Text = "";
            // TbName_LayoutUpdated removes itself after the first layout pass, so focus is set
            // once after the box has been laid out.
            tbName.LayoutUpdated += TbName_LayoutUpdated; /* force focus */

            if (!Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
            {
                BtnLogin.IsEnabled = false;
                lblError.Text = Main.Translate("LoginError6");
                Utils.Show(lblError, 0.5);
            }
        }
        /// <summary>
        /// Reads login.txt from the roaming application data folder: the first line becomes the
        /// name and the second the password, and then a login is triggered; any exception while
        /// reading is swallowed, so a missing or unreadable file leaves the form as it was.
        /// </summary>
        private void PrefillInput()
        {
            string appFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string txtPath = System.IO.Path.Combine(appFolder, "login.txt");
            // checking if file exists
            if (System.IO.File.Exists(txtPath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(txtPath))
                    {
                        String line;
                        line = sr.ReadLine();
                        currentNameContent = line;
                        tbName.Text = line;
                        line = sr.ReadLine();
                        tbPassword.Password = line;
                        LoginButton_Click(null, null);
                    }
                }
                catch
                {
                }
            }
        }
        private void TbName_LayoutUpdated(object sender, EventArgs e)
        {
            tbName.Focus(); /* force focus */
            tbName.LayoutUpdated -= TbName_LayoutUpdated;
        }
        /// <summary>
        /// Keeps the started process in OSKProc so that HideOSK can end it; each click starts a new
        /// process and replaces the stored reference.
        /// </summary>
        private void BtnOSK_Click(object sender, RoutedEventArgs e)
        {
            var path = Environment.SystemDirectory + "\\osk.exe";
            OSKProc = new Diag.Process();
            OSKProc.StartInfo.FileName = path;
            OSKProc.Start();
        }
        /// <summary>
        /// Any show or hide of the login grid closes the on-screen keyboard opened from it.
        /// </summary>
        private void GrdLogin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HideOSK();
        }
        private void LvNewApps_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var selection = LvNewApps.SelectedItem;
            if(selection != null)
            {
                // App entries are Labels, while category headers are Grids, so selecting a header
                // does not enable the install button.
                if(selection.GetType() == typeof(Label))
                Utils.Enable(BtnInstall);
            }
        }
        private void BtnInstall_Click(object sender, RoutedEventArgs e)
        {
            InitInstall();
        }
        private void BtnFinished_Click(object sender, RoutedEventArgs e)
        {
            // Collapses this control together with Main.SetScreen.
            Visibility = Visibility.Collapsed;
            Main.SetScreen.Visibility = Visibility.Collapsed;
        }

        #endregion Login and Installation

        #region Install Game Files

        /// <summary>
        /// Same sequence as InstallMemory, except the app data goes to installPath\data rather than
        /// installPath\resources; no view config is read for games.
        /// </summary>
        private string InstallCombiGame()
        {
            DownloadFileList = new List<string>();
            lvResult.Items.Clear();

            SetStatus(Main.Translate("CreatingDirectories"));
            CreateDirectories();
            SetStatus(Main.Translate("DownloadingApp"));
            DownloadExxFile();
            SetStatus(Main.Translate("ReadingExtraFiles"));
            // LoadExtraFiles blocks for up to about ten seconds while the extra-file list is
            // fetched and processed.
            if (!LoadExtraFiles())
            {
                InstallResult = Main.Translate("DownloadError3");
            }
            else
            {
                SetStatus(Main.Translate("ReadingContentFiles"));
            }
            return InstallResult;
        }
        private string InstallMemory()
        {
            DownloadFileList = new List<string>();
            lvResult.Items.Clear();

            SetStatus(Main.Translate("CreatingDirectories"));
            // IsGame makes dataPath installPath\resources, so the content folder becomes
            // resources\content for this type.
            CreateDirectories(true);
            SetStatus(Main.Translate("DownloadingApp"));
            DownloadExxFile();
            SetStatus(Main.Translate("ReadingExtraFiles"));
            if (!LoadExtraFiles())
            {
                InstallResult = Main.Translate("DownloadError3");
            }
            else
            {
                SetStatus(Main.Translate("ReadingContentFiles"));
            }
            return InstallResult;
        }

        #endregion Install Game Files

        #region Install View Files

        /// <summary>
        /// Order matters: the folders must exist before the .exx download writes into installPath,
        /// and the extra files are handled before ReadViewConfigFiles appends the content files, so
        /// queued "#" entries download first.
        /// </summary>
        private string InstallWebView()
        {
            CheckForRuntime();
            DownloadFileList = new List<string>();
            lvResult.Items.Clear();

            SetStatus(Main.Translate("CreatingDirectories"));
            CreateDirectories();
            SetStatus(Main.Translate("DownloadingApp"));
            DownloadExxFile();
            SetStatus(Main.Translate("ReadingExtraFiles"));
            if (!LoadExtraFiles())
            {
                InstallResult = Main.Translate("DownloadError3");
            }
            else
            {
                SetStatus(Main.Translate("ReadingContentFiles"));
                if (!ReadViewConfigFiles()) InstallResult = Main.Translate("DownloadError3");
            }
            return InstallResult;
        }

        private void CheckForRuntime()
        {
        }

        /// <summary>
        /// Video and slide views skip the extra-file step, so DownloadFileList holds only the
        /// content files queued by ReadViewConfigFiles.
        /// </summary>
        private string InstallVideoView()
        {
            DownloadFileList = new List<string>();
            lvResult.Items.Clear();

            SetStatus(Main.Translate("CreatingDirectories"));
            CreateDirectories();
            SetStatus(Main.Translate("DownloadingApp"));
            DownloadExxFile();
            SetStatus(Main.Translate("ReadingContentFiles"));
            if (!ReadViewConfigFiles()) InstallResult = Main.Translate("DownloadError3");
            return InstallResult;
        }

        private string InstallSlideView()
        {
            DownloadFileList = new List<string>();
            lvResult.Items.Clear();

            SetStatus(Main.Translate("CreatingDirectories"));
            CreateDirectories();
            SetStatus(Main.Translate("DownloadingApp"));
            DownloadExxFile();
            SetStatus(Main.Translate("ReadingContentFiles"));
            if (!ReadViewConfigFiles()) InstallResult = Main.Translate("DownloadError3");
            return InstallResult;
        }

        /// <summary>
        /// Same steps as InstallWebView: folders, executable, extra files, then the view config and
        /// its content downloads.
        /// </summary>
        private string InstallPdfView()
        {
            DownloadFileList = new List<string>();
            lvResult.Items.Clear();

            SetStatus(Main.Translate("CreatingDirectories"));
            CreateDirectories();
            SetStatus(Main.Translate("DownloadingApp"));
            DownloadExxFile();
            SetStatus(Main.Translate("ReadingExtraFiles"));
            if (!LoadExtraFiles())
            {
                InstallResult = Main.Translate("DownloadError3");
            }
            else
            {
                SetStatus(Main.Translate("ReadingContentFiles"));
                if (!ReadViewConfigFiles()) InstallResult = Main.Translate("DownloadError3");
            }
            return InstallResult;
        }

        /// <summary>
        /// Downloads "&lt;AppType&gt;.txt" from sourcePath into installPath and hands
        /// ReadExtraFiles to the helper as a callback, then polls extraFilesRead every 100 ms.
        /// After 100 polls (about ten seconds) it sets InstallResult to "fail", reports code 422
        /// and returns false; if the flag is set sooner, the download helper's own result is
        /// returned. Example: the flag set during the third poll ends the loop with count 3.
        /// </summary>
        private bool LoadExtraFiles()
        {
            var fName = AppType() + ".txt";

            // do download
            extraFilesRead = false;
            var res = Obraro.WebUtils.DownloadFile(fName, sourcePath, installPath, fName, ReadExtraFiles);

            // let it wait until file downloaded and read
            var count = 0;
            while (!extraFilesRead && count < 100)
            {
                // wait for stream to load
                Thread.Sleep(100);
                // An empty Invoke at ContextIdle lets the dispatcher run pending work of higher
                // priority, such as rendering and input, before the next sleep.
                this.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.ContextIdle);

                count++;
                Console.WriteLine(count);
                if (count >= 100)
                {
                    InstallResult = "fail";
                    Obraro.BugReporter.ReportBug(422, AppType() + " [" + installPath + "]");
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// Reads every line of the downloaded list, passes a non-empty list to ProcessExtraFiles,
        /// sets extraFilesRead and deletes the list file. If opening or reading fails, the flag
        /// stays false, so LoadExtraFiles waits out its timeout and fails.
        /// </summary>
        private void ReadExtraFiles()
        {
            var fName = AppType() + ".txt";
            var aFile = Path.Combine(installPath, fName);

            try
            {
                var fileList = new List<string>();
                using (var sr = new StreamReader(aFile))
                {
                    String line;
                    // sRet stays empty, so each line is added exactly as read.
                    var sRet = "";
                    while ((line = sr.ReadLine()) != null)
                        fileList.Add(sRet + line);

                    if (fileList.Count > 0)
                        ProcessExtraFiles(fileList);
                }
                extraFilesRead = true;

                // remove extra files file
                try
                {
                    Utils.DeleteFile(aFile);
                }
                catch (Exception pEr)
                {
                    // A failed delete is only reported; extraFilesRead is already set, so the
                    // install continues.
                    Obraro.BugReporter.ReportBug(425, aFile, pEr);
                }
            }
            catch (Exception re)
            {
                Obraro.BugReporter.ReportBug(422, AppType() + " [" + installPath + "]", re);
            }
        }
        /// <summary>
        /// Takes the local source folder as resources\&lt;AppType&gt; next to the parent folder of
        /// Main.DataDir. A line starting with "~" creates a folder; other lines are copied from
        /// that local folder when it exists, and otherwise queued for download. IndexOf returns the
        /// first occurrence, so a name repeated in the list counts as last only if its first
        /// occurrence is the last line.
        /// </summary>
        private void ProcessExtraFiles(List<String> ExtraFileList)
        {
            var aFolder = Path.GetDirectoryName(Main.DataDir);
            var res = Path.Combine(aFolder, "resources");
            var sourceDir = Path.Combine(res, AppType());
            foreach (String extraFile in ExtraFileList)
            {
                if (extraFile.StartsWith("~"))
                    CreateExtraDir(extraFile);
                else
                {
                    var isLastFile = ExtraFileList.IndexOf(extraFile) == ExtraFileList.Count - 1;
                    if (Directory.Exists(sourceDir))
                        CopyExtraFile(extraFile, sourceDir, isLastFile);
                    else
                        AddExtraFileToList(extraFile);
                }
            }
        }
        /// <summary>
        /// A line such as "~images" creates installPath\images; creation errors are reported with
        /// code 423 and the remaining lines are still processed.
        /// </summary>
        private void CreateExtraDir(String extraDir)
        {
            var folder = Path.Combine(installPath, extraDir.TrimStart('~'));
            if (!Directory.Exists(folder))
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception ex)
                {
                    Obraro.BugReporter.ReportBug(423, folder, ex);
                }
            }
        }
        /// <summary>
        /// File.Copy is called without overwrite, so an existing target throws; that failure and
        /// any other copy error are reported with code 424 and processing continues. For WebView,
        /// copying the last listed file also triggers FinalizeInstall.
        /// </summary>
        private void CopyExtraFile(String extraFile, String sourceDir, bool IsLastFile = false)
        {
            var source = Path.Combine(sourceDir, extraFile);
            var target = Path.Combine(installPath, extraFile);

            try
            {
                File.Copy(source, target);
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(424, target, ex);
            }

            if (IsLastFile && AppType() == "WebView")
            {
                FinalizeInstall();
            }
        }
        /// <summary>
        /// The "#" prefix tells LoadContent to fetch the file from sourcePath/AppType into
        /// installPath instead of from loadPath into contentPath.
        /// </summary>
        private void AddExtraFileToList(String ExtraFile)
        {
            DownloadFileList.Add("#" + ExtraFile);
        }

        /// <summary>
        /// Builds a ViewConfigReader from the selected app's config URL into dataPath; a
        /// constructor exception is reported with code 883 and counts as failure. With a valid
        /// config it fetches the icon or the default icon, resets the progress display and queues
        /// the content downloads; any exception there is reported with code 881 and returns false.
        /// </summary>
        private bool ReadViewConfigFiles()
        {
            bool Succeeded;
            try
            {
                viewDataFile = new ViewConfigReader(SelAppData.Config, dataPath, AppType());
            }
            catch (Exception e)
            {
                Obraro.BugReporter.ReportBug(883,e);
                viewDataFile = null;
            }
            Succeeded = viewDataFile != null && viewDataFile.ConfigValid;

            /* containing folder for content
             * if content is in https path, get local folder
             */
            if (Succeeded)
            {
                try
                {
                    string mSource = viewDataFile.IconImage;
                    if (!String.IsNullOrWhiteSpace(mSource))
                    {
                        // IconImage holds a full path or URL, which is split into its folder and
                        // file name; the file is saved as icon.png in dataPath, with CropIcon run
                        // on success and GetDefaultAppIcon on failure.
                        loadPath = Path.GetDirectoryName(mSource);
                        var fName = Path.GetFileName(mSource);

                        // download icon.png
                        Obraro.WebUtils.DownloadFile(fName, loadPath, dataPath, "icon.png", CropIcon, GetDefaultAppIcon);
                    }
                    else
                        GetDefaultAppIcon();

                    // The result list and the progress bar are reset before InitViewDownload fills
                    // DownloadFileList and starts the first download.
                    fileCount = 0;
                    lvResult.Items.Clear();
                    pbResult.Value = 0;
                    InitViewDownload();
                }
                catch (Exception e)
                {
                    Obraro.BugReporter.ReportBug(881, e);
                    Succeeded = false;
                }
            }
            return Succeeded;
        }
        /// <summary>
        /// Loops from 0 to FileCount inclusive and skips blank names. loadPath comes from the
        /// folder of the first non-blank entry only, and each file is queued by its bare name, so
        /// every content file is fetched from that one folder. Entries are appended, so "#" extras
        /// queued earlier are downloaded first.
        /// </summary>
        private void InitViewDownload()
        {
            loadPath = "";
            for (int i = 0; i <= viewDataFile.FileCount; i++)
            {
                var contentFile = viewDataFile.GetContentFileName(i);
                if (!String.IsNullOrWhiteSpace(contentFile))
                {
                    if (String.IsNullOrWhiteSpace(loadPath))
                        loadPath = Path.GetDirectoryName(contentFile);
                    DownloadFileList.Add(Path.GetFileName(contentFile));
                }
            }

            if (DownloadFileList.Count > 0)
            {
                grdLoader.Visibility = Visibility.Visible;
                pbResult.Maximum = DownloadFileList.Count;
                fileCount = 0;
                LoadContent(fileCount);
            }
        }

        /// <summary>
        /// Download all content files to folder
        /// Sometimes extra external data files are defined
        /// </summary>

        private void StartDownload()
        {
            // Same start sequence as the end of InitViewDownload: the loader is shown, the bar
            // maximum is set to the number of queued files, and the chain begins at entry 0.
            if (DownloadFileList.Count > 0)
            {
                grdLoader.Visibility = Visibility.Visible;
                pbResult.Maximum = DownloadFileList.Count;
                fileCount = 0;
                LoadContent(fileCount);
            }
        }

        /// <summary>
        /// Create folders for app and contents
        /// </summary>

        private void CreateDirectories(bool IsGame = false)
        {
            // Creates installPath, then dataPath (data, or resources for games), then its content
            // subfolder, in that order because each folder sits inside the previous one. Any
            // failure is reported with code 421 and is not rethrown, but dataPath and contentPath
            // are still set as far as the code got.
            try
            {
                if (!Directory.Exists(installPath))
                {
                    Directory.CreateDirectory(installPath);
                }

                dataPath = Path.Combine(installPath, _dataFolder);
                if (IsGame) dataPath = Path.Combine(installPath, _resourcesFolder);
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }

                contentPath = Path.Combine(dataPath, _contentFolder);
                if (!Directory.Exists(contentPath))
                {
                    Directory.CreateDirectory(contentPath);
                }
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(421, AppType(), ex);
            }
        }
        private void DownloadExxFile()
        {
            // Tries the packed .exx first: UseExxFile runs on success and DownloadExeFile runs on
            // failure, so the plain .exe is only a fallback.
            Obraro.WebUtils.DownloadFile(exxName, sourcePath, installPath, exxName, UseExxFile, DownloadExeFile);
        }
        private void DownloadExeFile()
        {
            Obraro.WebUtils.DownloadFile(exeName, sourcePath, installPath, exeName, null, FailExeFile);
        }
        /// <summary>
        /// Unpacks the .exx into the .exe, unblocks the .exe and deletes the .exx. If the .exx is
        /// missing, or any step throws, the plain .exe is downloaded instead; an exception also
        /// sets InstallResult to "fail" and is reported with code 814.
        /// </summary>
        private void UseExxFile()
        {
            try
            {
                var exxFile = Path.Combine(installPath, exxName);
                if (File.Exists(exxFile))
                {
                    var exeFile = Path.Combine(installPath, exeName);
                    Obraro.ImagePacker.UnpackFile(exxFile, exeFile);
                    Obraro.WebUtils.UnblockFile(exeFile);
                    Utils.DeleteFile(exxFile);
                }
                else
                    DownloadExeFile();
            }
            catch (Exception ex)
            {
                InstallResult = "fail";
                Obraro.BugReporter.ReportBug(814, ex);
                DownloadExeFile();
            }
        }
        /// <summary>
        /// Reached only when both the .exx and the .exe downloads have failed; it marks the install
        /// as failed and reports code 221.
        /// </summary>
        private void FailExeFile()
        {
            InstallResult = "fail";
            Obraro.BugReporter.ReportBug(221, exxName);
        }
        private bool DownloadFile(string fName, string fPath, string savePath)
        {
            // The saved file keeps its remote name, and no completion or failure callback is
            // passed.
            return Obraro.WebUtils.DownloadFile(fName, fPath, savePath, fName);
        }

        /// <summary>
        /// All content will be downloaded and saved in the content Folder
        /// </summary>
        /// <param name="fName">Name of the file</param>
        /// <param name="fRoot">Path of the file</param>
        /// <param name="savePath">Folder to save the file</param>
        private bool DownloadContentFile(string fName, string fRoot, String savePath)
        {
            // Resets the per-file progress bar for the new download before the URL is built.
            pbProgress.Value = 0;
            bool result = true;
            string urlPath = fName;
            string dllName = fName;
            // A .dll is requested under a .dlx name; the completion handler unpacks the downloaded
            // .dlx back to the .dll name.
            if (dllName.EndsWith(".dll"))
                dllName = dllName.Replace(".dll", ".dlx");
            if (!String.IsNullOrWhiteSpace(fRoot))
            {
                urlPath = fRoot.Replace("https:\\", "https://");
                urlPath = urlPath.Replace("\\", "/");
                urlPath = Path.Combine(urlPath, dllName);
            }

            // If the URL is not absolute, uri stays null, no download starts and result is false,
            // so the install is aborted below.
            Uri uri = null;
            try
            {
                // dont forget to escape !!! blanks should be %20 !!!
                uri = new Uri(urlPath, System.UriKind.Absolute);
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(431, fName, ex);
                result = false;
            }
            // With a root the save path keeps fName as given; without one, fName is itself the
            // full URL, so only its file name is used for saving.
            var savePath2 = Path.Combine(savePath, fName);
            if (String.IsNullOrWhiteSpace(fRoot))
            {
                savePath2 = Path.Combine(savePath,Path.GetFileName(fName));
            }
            var webClient = new WebClient();
            // The handler runs when the data arrives, after this method has already returned, so
            // the return value reflects only whether the URI could be built.
            webClient.DownloadDataCompleted += (sender, e) =>
            {
                try
                {
                    if (e.Error == null)
                    {
                        // check for null data - this is a 404 or 500!!!!!
                        if (e.Result != null)
                        {
                            result = true;
                            // check if it's a binary download
                            if (savePath2.EndsWith(".dll"))
                            {
                                // Replaces the last character of ".dll" with "x", e.g. "lib.dll"
                                // is written first as "lib.dlx", unpacked to "lib.dll", and the
                                // .dlx is then deleted.
                                var savePathX = savePath2.Substring(0, savePath2.Length - 1) + "x";
                                File.WriteAllBytes(savePathX, e.Result);
                                Obraro.ImagePacker.UnpackFile(savePathX, savePath2);
                                Utils.DeleteFile(savePathX);
                            }
                            else
                            {
                                // save to disk
                                File.WriteAllBytes(savePath2, e.Result);
                            }
                            // The next download starts only from this handler, so the files are
                            // fetched strictly one after another in list order.
                            LoadNext();
                        }
                    }
                    else
                    {
                        Obraro.BugReporter.ReportBug(432, uri.ToString() + " - " + e.Error?.ToString());
                        result = false;
                    }
                }
                catch (WebException wex)
                {
                    Obraro.BugReporter.ReportBug(432, "[WebException] " + uri.ToString(), wex);
                    result = false;
                }
                catch (Exception ex)
                {
                    if (e.Result == null)
                    {
                        Obraro.BugReporter.ReportBug(432, "[Exception] " + uri.ToString(), ex);
                    }
                    else
                    {
                        Obraro.BugReporter.ReportBug(433, uri.ToString(), ex);
                    }
                    result = false;
                }

                // Every failure inside the handler ends the chain with the aborted dialog; no
                // later files are fetched.
                if (!result)
                {
                    AbortInstall();
                }
            };
            // start download only if the uri is not null
            if (uri != null)
            {
                webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                webClient.DownloadDataAsync(uri);
            }

            // Covers the case where the URI could not be built, so the install aborts at once
            // without waiting for an event.
            if (!result) 
                AbortInstall();
            return result;
        }
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage is 0 to 100 for the current file only; pbResult shows the
            // file-by-file progress.
            pbProgress.Value = e.ProgressPercentage;
            lblProgress.Content = e.ProgressPercentage.ToString();
        }

        /// <summary>
        /// Prefers icon_tmp.png, which the ZentaTra install downloads, and falls back to icon.png,
        /// which the view installs download. CacheOption.OnLoad reads the whole image during
        /// EndInit, so the file is not kept open for the crop to overwrite icon.png. A load failure
        /// is reported with code 845, and the method returns without cropping or deleting the temp
        /// file.
        /// </summary>
        private void CropIcon()
        {
            var iconPath = Path.Combine(dataPath, "icon_tmp.png");
            if (!File.Exists(iconPath)) iconPath = Path.Combine(dataPath, "icon.png");

            var bi = new BitmapImage();
            try
            {
                bi.BeginInit();
                bi.UriSource = new Uri(iconPath, System.UriKind.Absolute);
                bi.CacheOption = BitmapCacheOption.OnLoad; /* load all data */
                bi.EndInit();
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(845, iconPath, ex);
                return;
            }

            iconPath = Path.Combine(dataPath, "icon.png");
            Utils.CropImageToSquare(bi, iconPath, true);

            Utils.DeleteFile(Path.Combine(dataPath, "icon_tmp.png"));  
        }
        private void GetDefaultAppIcon()
        {
            try
            {
                // Only types listed in AppTypes.TypeList (compared ignoring case) get a bundled
                // icon; for other types no icon.png is written.
                if (AppTypes.TypeList.Contains(AppType(), StringComparer.CurrentCultureIgnoreCase))
                {
                    var iconName = "icon_" + AppType() + ".png";
                    // The resource name follows the type, e.g. WebView loads icon_WebView.png from
                    // Resources/AppMaker in the application package.
                    var aSource = $"pack://application:,,,/Resources/AppMaker/{iconName}";
                    Uri uriSource = new Uri(aSource, System.UriKind.Absolute);
                    BitmapImage bmpIcon = new BitmapImage(uriSource);

                    var aSave = Path.Combine(dataPath, "icon.png");
                    Utils.SaveAsPNG(bmpIcon, aSave);
                }
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(434, AppType(), ex);
            }
        }
        private void SetStatus(string status)
        {
            // The empty Invoke at ContextIdle lets the new text render before the caller continues
            // with its next blocking step.
            TbMessage.Text = "--- " + status + " ---";
            this.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.ContextIdle);
        }
        private void LoadContent(int ID)
        {
            // Examples for a WebView install: "#script.js" is fetched from sourcePath/WebView into
            // installPath, "page.pdf" from loadPath into contentPath, and a name without an
            // extension calls LoadNext directly without downloading.
            var fName = DownloadFileList[ID];
            if (fName.StartsWith("#"))
            {
                fName = fName.TrimStart('#');
                var aSource = System.IO.Path.Combine(sourcePath, AppType());
                DownloadContentFile(fName, aSource, installPath);
            }
            else
            {
                var ext = Path.GetExtension(fName);

                if (ext != "" ) DownloadContentFile(fName, loadPath, contentPath); else LoadNext();
            }
            // The name is shown and scrolled into view right after its download is started; the
            // download itself finishes later.
            lvResult.Items.Add(fName);
            lvResult.ScrollIntoView(lvResult.Items[lvResult.Items.Count - 1]);
        }
        /// <summary>
        /// Advances to the next entry, or finalizes once all have been handled. Example with five
        /// files: after the first completes, fileCount is 1, the bar shows 1 and the label reads
        /// "2/5"; after the fifth, fileCount equals the count and FinalizeInstall runs.
        /// </summary>
        private void LoadNext()
        {
            fileCount++;
            if (fileCount < DownloadFileList.Count)
            {
                pbResult.Value = fileCount;
                lblResult.Content = (fileCount + 1).ToString() + "/" + DownloadFileList.Count.ToString();
                LoadContent(fileCount);
            }
            else
            {
                FinalizeInstall();
            }
        }
        /// <summary>
        /// Hides the loader and shows an OK dialog with the translated abort text; menuChanged is
        /// set to false, so the menu is not treated as updated.
        /// </summary>
        private void AbortInstall()
        {
            grdLoader.Visibility = Visibility.Collapsed;
            NewAppDialog.tbDialog.Text = Main.Translate("InstallAborted").Replace("$$$", AppType());
            Utils.menuChanged = false;
            NewAppDialog.HideDialog();
            NewAppDialog.ShowOKDialog(BtnDialogNo_Click);
        }
        /// <summary>
        /// Shows the success dialog, adds the app name to Settings._appNameList, sets menuChanged,
        /// and writes the app into the app list through AddAppToAppList.
        /// </summary>
        private void FinalizeInstall()
        {
            SetStatus(Main.Translate("InstallationComplete"));
            grdLoader.Visibility = Visibility.Collapsed;
            NewAppDialog.tbDialog.Text = Main.Translate("NewAppInstalled").Replace("$$$", AppType());
            Utils.menuChanged = true; /* Hide Install Button from Menu Button */
            Settings._appNameList.Add(SelAppData.Name);
            NewAppDialog.HideDialog();
            NewAppDialog.ShowOKDialog(BtnDialogNo_Click);
            AddAppToAppList();
        }
        /// <summary>
        /// Registers the app with the name of the install folder, the executable name and the
        /// relative icon path "data\icon.png", then saves the list XML. On an exception the report
        /// carries Section, which names the step reached, and the method returns an empty string
        /// instead of InstallResult.
        /// </summary>
        private string AddAppToAppList()
        {
            var Section = "";
            try
            {
                Section = "adding app to list";
                var folderName = Path.GetFileName(installPath);
                Main.appReader.CreateApp(SelAppData.Name, folderName, exeName, "data\\icon.png");
                Section = "saving applist";
                Main.appReader.SaveXML();
                Utils.menuChanged = true;
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(857, Section, ex);
                return "";
            }
            return InstallResult;
        }

        #endregion Install View Files

        #region Install ZentaTras

        /// <summary>
        /// Unlike the other routines, this one sets no status texts; a config that cannot be read
        /// or used returns the translated DownloadError2 text instead of InstallResult.
        /// </summary>
        private string InstallZentaTra()
        {
            CreateDirectories();
            DownloadExxFile();

            if (!DownloadZentaTraContentFiles())
            {
                return Main.Translate("DownloadError2");
            }
            else
                return InstallResult;
        }
        /// <summary>
        /// Reads the ZentaTra config into dataPath, points its content and misc folders at
        /// "content" and saves it, so the installed app reads its media from the local content
        /// folder. Background, ambient sound and icon are fetched from the folder of the config
        /// URL, and the tile files are then queued. Exceptions are reported with codes 883 and 881
        /// and return false.
        /// </summary>
        private bool DownloadZentaTraContentFiles()
        {
            bool Succeeded;
            try
            {
                ttConfig = new ZentaTraConfigReader(SelAppData.Config, dataPath);
            }
            catch (Exception e)
            {
                Obraro.BugReporter.ReportBug(883,e);
                ttConfig = null;
            }
            Succeeded = ttConfig != null && ttConfig.ConfigValid;

            // download background and ambient music from Download Root
            if (Succeeded)
            {
                try
                {

                    ttConfig.ContentDir = _contentFolder;
                    ttConfig.MiscDir = _contentFolder;
                    ttConfig.SaveXml(dataPath);

                    // Media names in the config are taken as relative to the folder that holds the
                    // config file.
                    loadPath = Path.GetDirectoryName(SelAppData.Config);
                    DownloadFile(ttConfig.BackgroundFileName, loadPath, contentPath);
                    DownloadFile(ttConfig.AmbientFileName, loadPath, contentPath);
                    // The icon is saved as icon_tmp.png so that CropIcon can write the square
                    // version to icon.png and then delete the temp file.
                    Obraro.WebUtils.DownloadFile(ttConfig.IconImage, loadPath, dataPath, "icon_tmp.png", CropIcon);

                    grdLoader.Visibility = Visibility.Visible;
                    fileCount = 0;
                    tileNum = ttConfig.ItemCount;
                    lvResult.Items.Clear();
                    pbResult.Value = 0;
                    InitZentaTraDownload();
                }
                catch (Exception e)
                {
                    Obraro.BugReporter.ReportBug(881, e);
                    Succeeded = false;
                }
            }
            return Succeeded;
        }
        /// <summary>
        /// Builds a fresh DownloadFileList from tiles numbered 1 to ItemCount inclusive. Video,
        /// film and doc tiles queue their still image followed by their content file; any other
        /// tile type queues its content file in the still slot. Example: tile 1 video, tile 2 image
        /// gives [still1, video1, image2]. Blank names are skipped, and nothing downloads if the
        /// list stays empty.
        /// </summary>
        private void InitZentaTraDownload()
        {
            DownloadFileList = new List<string>();
            for (int i = 1; i <= tileNum; i++)
            {
                var itemType = ttConfig.GetItemType(i);
                string contentFile = "";
                string stillFile;
                if (itemType == "video" || itemType == "film")
                {
                    contentFile = ttConfig.GetContentFileName(i);
                    stillFile = ttConfig.GetStillFileName(i);
                }
                else if (itemType == "doc")
                {
                    contentFile = ttConfig.GetContentFileName(i);
                    stillFile = ttConfig.GetStillFileName(i);
                }
                else
                {
                    stillFile = ttConfig.GetContentFileName(i);
                }

                if (!String.IsNullOrWhiteSpace(stillFile))
                {
                    DownloadFileList.Add(stillFile);
                }

                if (!String.IsNullOrWhiteSpace(contentFile))
                {
                    DownloadFileList.Add(contentFile);
                }
            }

            if (DownloadFileList.Count > 0)
            {
                pbResult.Maximum = DownloadFileList.Count;
                fileCount = 0;
                LoadContent(fileCount);
            }
        }

        #endregion Install ZentaTras

        #region common installation code

        /// <summary>
        /// Resolves installPath and opens the Yes/No dialog; nothing is downloaded until the user
        /// confirms. A data directory starting with "\data" (any case) is taken relative to the
        /// executable's folder, e.g. an exe in C:\App with DataDir "\data\apps" gives
        /// C:\App\data\apps, and the cleaned app name is then added as a subfolder.
        /// </summary>
        public void InitInstall()
        {
            SelAppData = GetSelectedApp();
            installPath = Main.DataDir;
            if (installPath.ToLower().StartsWith("\\data"))
            {
                var dTemp = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                var exPath = Path.GetDirectoryName(dTemp);
                installPath = Path.Combine(exPath, installPath.TrimStart('\\'));
            }

            var folderName = Utils.CheckForUnwantedCharacters(SelAppData.Name);
            installPath = Path.Combine(installPath, folderName);

            _OverwriteConfirmed = false;
            NewAppDialog.tbDialog.Text = Main.Translate("AddNewApp").Replace("$$$", AppType());
            NewAppDialog.lblDialog.Text = "---   " + Utils.GetDisplayName(SelAppData.Name) + "   ---";
            NewAppDialog.btnDialogYes.Visibility = Visibility.Visible;
            NewAppDialog.ShowYesNoDialog(BtnDialogYesInstall_Click, BtnDialogNo_Click);
        }
        /// <summary>
        /// Compares each entry's ListItem with the selected list item by reference; a later match
        /// replaces an earlier one, and null is returned when nothing is selected or nothing
        /// matches.
        /// </summary>
        private AppData GetSelectedApp()
        {
            UIElement item = (UIElement)LvNewApps.SelectedItem;
            AppData selectedApp = null;

            if(item!= null)
            {
                foreach (AppData app in LstNewApps)
                {
                    if (app.ListItem == item)
                        selectedApp = app;
                }
            }
            
            return selectedApp;
        }
        /// <summary>
        /// Strips leading underscores, so "_ZentaTra" from the extra ZentaTra section installs the
        /// same way as "ZentaTra".
        /// </summary>
        private string AppType()
        {
            return SelAppData.Type.TrimStart('_');
        }
        /// <summary>
        /// The first Yes on an existing folder shows the replace prompt, with this same method as
        /// its Yes handler; after that second Yes, the old menu entry and data folder are removed
        /// before InstallApp runs. A result longer than two characters is shown in a MessageBox,
        /// and any exception is reported with code 872.
        /// </summary>
        private void BtnDialogYesInstall_Click(object sender, RoutedEventArgs e)
        {
            NewAppDialog.HideDialog();
            if (Directory.Exists(installPath) && !_OverwriteConfirmed)
            {
                _OverwriteConfirmed = true;
                NewAppDialog.tbDialog.Text = Main.Translate("ReplaceNewApp").Replace("$$$", AppType());
                NewAppDialog.lblDialog.Text = "---   " + Utils.GetDisplayName(SelAppData.Name) + "   ---";
                NewAppDialog.btnDialogYes.Visibility = Visibility.Visible;
                NewAppDialog.ShowYesNoDialog(BtnDialogYesInstall_Click, BtnDialogNo_Click);
            }
            else
            {
                if (_OverwriteConfirmed)
                {
                    RemoveAppFromCurrentList();
                    RemoveAppData();
                }
                var DoInstallResult = "";
                try
                {
                    DoInstallResult = InstallApp();
                    if (DoInstallResult.Length > 2)
                    {
                        MessageBox.Show(DoInstallResult);
                    }
                }
                catch (Exception ex)
                {
                    Obraro.BugReporter.ReportBug(872, DoInstallResult, ex);
                }
            }
        }
        /// <summary>
        /// Removes the app from the app reader's list and saves it, then removes the same index
        /// from Settings._appNameList and from the children of spApps; using one index for both
        /// relies on the two collections being in the same order.
        /// </summary>
        private void RemoveAppFromCurrentList()
        {
            if (Main.appReader != null)
            {
                Main.appReader.RemoveAppFromList(SelAppData.Name);
                Main.appReader.SaveXML();
            }

            var idx = Settings._appNameList.IndexOf(SelAppData.Name);
            if (idx >= 0)
            {
                if (Settings._appNameList.Count > idx) Settings._appNameList.RemoveAt(idx);
                if (Main.SetScreen.spApps.Children.Count > idx) Main.SetScreen.spApps.Children.RemoveAt(idx);
            }
        }
        /// <summary>
        /// Deletes installPath\data recursively and leaves every other file in installPath in
        /// place; a failure is reported with code 426 and the install continues.
        /// </summary>
        private void RemoveAppData()
        {
            var dataFolder = Path.Combine(installPath, "data");
            try
            {
                if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(426, dataFolder, ex);
            }
        }
        /// <summary>
        /// Shared by the install-cancel button and the OK buttons of the finished and aborted
        /// dialogs: a stored message longer than two characters is shown, and otherwise the dialog
        /// is closed.
        /// </summary>
        private void BtnDialogNo_Click(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("InstallResult: " + InstallResult);
            if (InstallResult.Length > 2)
            {
                MessageBox.Show(InstallResult);
            }
            else
                NewAppDialog.HideDialog();
        }
        /// <summary>
        /// Sets the field InstallResult to "ok" before any routine runs, because the routines and
        /// their callbacks write failures into that field. The local variable of the same name
        /// receives the routine's return value, and a type with no routine here, such as MapView or
        /// IxnoDex, returns "ok". Any "$$$" in the result is replaced with the app type.
        /// </summary>
        private string InstallApp()
        {
            this.InstallResult = "ok";
            var InstallResult = "ok";
            exeName = AppType() + ".exe";
            exxName = AppType() + ".exx";

            if (AppType() == "ZentaTra" || AppType() == "_ZentaTra")
                InstallResult = InstallZentaTra();
            if (AppType() == "PdfView")
                InstallResult = InstallPdfView();
            if (AppType() == "SlideView")
                InstallResult = InstallSlideView();
            if (AppType() == "VideoView")
                InstallResult = InstallVideoView();
            if (AppType() == "WebView")
                InstallResult = InstallWebView();
            if (AppType() == "Memory")
                InstallResult = InstallMemory();
            if (AppType() == "CombiGame")
                InstallResult = InstallCombiGame();

            InstallResult = InstallResult.Replace("$$$", AppType());

            return InstallResult;
        }

        #endregion common installation code

        #region Get Data From Server

        /// <summary>
        /// Runs the four steps in order and stops at the first that returns false; each step sets
        /// its own message. Inside Visual Studio both maker sections are switched on, so the full
        /// list is built.
        /// </summary>
        private bool LoadData(string data)
        {
            NewAppDoc = new XmlDocument();
            try
            {
                Utils.Disable(BtnInstall, 0.5);

                // force FULL list when in Visual Studio
                if (Utils.IsInVisualStudio())
                {
                    aMain.config.ViewMakerEnabled = true;
                    aMain.config.GameMakerEnabled = true;
                }

                if (!InitializeData()) return false;
                if (!LoadXmlData(data)) return false;
                if (!CheckError(data)) return false;
                if (!CreateList(data)) return false;
                return true;
            }
            catch (Exception ex)
            {
                lblError.Text = strError[6];
                Obraro.BugReporter.ReportBug(406, "xml: " + data, ex);
                return false;
            }
        }
        /// <summary>
        /// Starts a new LstNewApps and empties LvApps so that a repeated login does not add
        /// duplicate entries.
        /// </summary>
        private bool InitializeData()
        {
            try
            {
                LstNewApps = new List<AppData>();
                LvApps.Items.Clear();
                return true;
            }
            catch (Exception f)
            {
                lblError.Text = strError[6];
                Obraro.BugReporter.ReportBug(402, f);
                return false;
            }
        }
        private bool LoadXmlData(string data)
        {
            try
            {
                NewAppDoc.LoadXml(data);
                // Inside Visual Studio the received list is also saved as list.xml.
                if (Utils.IsInVisualStudio()) Utils.SaveXML(NewAppDoc, "list.xml", true);
                return true;
            }
            catch (Exception ex)
            {
                lblError.Text = strError[6];
                Obraro.BugReporter.ReportBug(403, "xml: " + data, ex);
                return false;
            }
        }
        /// <summary>
        /// Looks for /zentatras/error only when the raw reply contains "error", and returns true
        /// when no error node is found. A known server sentence for an unknown user is replaced
        /// with the translated LoginError7, and a bare "-" with LoginError1; any other server text
        /// is shown unchanged, and accountError is set.
        /// </summary>
        private bool CheckError(string data)
        {
            XmlNode errorNode = null;
            try
            {
                if (data.Contains("error"))
                {
                    errorNode = NewAppDoc.SelectSingleNode("/zentatras/error");
                }
            }
            catch (Exception ex)
            {
                lblError.Text = strError[6];
                Obraro.BugReporter.ReportBug(404, "xml: " + data, ex);
                return false;
            }

            if (errorNode != null)
            {
                var strErr = errorNode.InnerText;

                // inloggen mislukt, geen gebruiker gevonden met opgegeven gegevens
                if (strErr.Contains("Inloggen mislukt, er is geen gebruiker gevonden met deze gegevens."))
                {
                    strErr = Main.Translate("LoginError7");
                }
                // geen informatie gevonden (" - ")
                if (strErr == "-" || strErr == " - ")
                {
                    strErr = Main.Translate("LoginError1");
                }

                lblError.Text = strErr;
                accountError = true;
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Adds one header grid per category, followed by that category's items; AddNewAppsToList
        /// removes the header again when the category has no items. The ViewMaker and GameMaker
        /// categories appear only when enabled in the config and when their XML node exists;
        /// MapView and menu entries are added without any server data.
        /// </summary>
        private bool CreateList(string data)
        {
            try
            {
                // load all stuff
                bmpShowHide = Utils.LoadResource("pack://application:,,,/Resources/btnInstallClose.png");

                RootDownloadPath = "";

                LvApps.Items.Add(CreateItemGrid(Main.Translate("OwnZentaTras"), "ZentaTra"));
                AddNewAppsToList(pathZentaTras, "ZentaTra");
                if (aMain.config.ExtraZentaTras)
                {
                    LvApps.Items.Add(CreateItemGrid(Main.Translate("ExtraZentaTras"), "_ZentaTra"));
                    AddNewAppsToList(pathExtraZentaTras, "_ZentaTra");
                }

                if (aMain.config.ViewMakerEnabled)
                {
                    XmlNode n0 = null;
                    try
                    {
                        var aPath = Path.Combine(pathRoot, pathViewMaker);
                        n0 = NewAppDoc.SelectSingleNode(aPath);
                    }
                    catch (Exception ex)
                    {
                        Obraro.BugReporter.ReportBug(411, "ViewMaker", ex);
                    }

                    if (n0 != null)
                    {
                        RootDownloadPath = n0.Attributes[attRoot].Value;
                        if (!RootDownloadPath.StartsWith("http")) RootDownloadPath = "https://" + RootDownloadPath;
                        if (!RootDownloadPath.EndsWith("/")) RootDownloadPath += "/";

                        LvApps.Items.Add(CreateItemGrid(Main.Translate("PdfView"), "PdfView"));
                        AddNewAppsToList(pathPdfViews, "PdfView");
                        LvApps.Items.Add(CreateItemGrid(Main.Translate("SlideView"), "SlideView"));
                        AddNewAppsToList(pathSlideViews, "SlideView");
                        LvApps.Items.Add(CreateItemGrid(Main.Translate("VideoView"), "VideoView"));
                        AddNewAppsToList(pathVideoViews, "VideoView");
                        LvApps.Items.Add(CreateItemGrid(Main.Translate("WebView"), "WebView"));
                        AddNewAppsToList(pathWebViews, "WebView");
                    }
                }
                if (aMain.config.GameMakerEnabled)
                {
                    XmlNode n0 = null;
                    try
                    {
                        var aPath = Path.Combine(pathRoot, pathGameMaker);
                        n0 = NewAppDoc.SelectSingleNode(aPath);
                    }
                    catch (Exception ex)
                    {
                        Obraro.BugReporter.ReportBug(411, "GameMaker", ex);
                    }

                    if (n0 != null)
                    {
                        // This replaces the ViewMaker root, but the items already added keep the
                        // prefix they were given, because Config is built when each item is added.
                        RootDownloadPath = n0.Attributes[attRoot].Value;
                        if (!RootDownloadPath.StartsWith("http")) RootDownloadPath = "https://" + RootDownloadPath;
                        if (!RootDownloadPath.EndsWith("/")) RootDownloadPath += "/";

                        LvApps.Items.Add(CreateItemGrid(Main.Translate("Memory"), "Memory"));
                        AddNewAppsToList(pathMemorys, "Memory");
                        LvApps.Items.Add(CreateItemGrid(Main.Translate("CombiGame"), "CombiGame"));
                        AddNewAppsToList(pathCombiGames, "CombiGame");
                    }
                }

                if (aMain.config.MapViewEnabled)
                {
                    LvApps.Items.Add(CreateItemGrid(Main.Translate("MapView"), "MapView"));
                    AddMapViewOptionToList();

                }
                if (aMain.config.AddMenuEnabled)
                {
                    LvApps.Items.Add(CreateItemGrid(Main.Translate("IxnoDex"), "IxnoDex"));
                    AddMenuOptionToList();
                }

                return true;
            }
            catch (Exception ex)
            {
                lblError.Text = strError[6];
                Obraro.BugReporter.ReportBug(404, "xml: " + data, ex);
                return false;
            }
        }

        #endregion Get Data From Server

        #region Show Available Apps

        /// <summary>
        /// Builds a gray header row with the category title and a 32 px toggle image that rotates
        /// around its center. curIndex and CanProcess are captured by both the touch and mouse
        /// handlers of this header, and curIndex is passed by ref so the index found at collapse
        /// time is kept until the next expand.
        /// </summary>
        private Grid CreateItemGrid(string Title, string AppType)
        {
            var g0 = new Grid() { Width = 384, Background = Brushes.LightGray, Margin = new Thickness(-4, 0, -4, 0) };
            g0.Children.Add(new Label()
            {
                Content = "--- " + Title + " ---",
                FontWeight = FontWeights.Bold,
                Padding = new Thickness(8, 8, 8, 8),
                HorizontalAlignment = HorizontalAlignment.Left
            });

            var newButton = new Image
            {
                Source = bmpShowHide,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(16, 0, 16, 0),
                Width = 32,
                Height = 32
            };

            var rt = new RotateTransform
            {
                Angle = 0,
                CenterX = (newButton.Width / 2),
                CenterY = (newButton.Height / 2)
            };

            newButton.RenderTransform = rt;
            g0.Children.Add(newButton);

            int curIndex = -1;
            bool CanProcess = true;

            newButton.TouchDown += (b, e) =>
            {
                ToggleAppVisibility(AppType, newButton, rt, CanProcess, ref curIndex);
            };

            newButton.MouseDown += (b, e) =>
            {
                ToggleAppVisibility(AppType, newButton, rt, CanProcess, ref curIndex);
            };

            return g0;
        }
        /// <summary>
        /// Angle 0 means expanded: the image turns to 45 and each app of exactly this type is
        /// collapsed, with curIndex recording the list position of the first one. Otherwise the
        /// image turns back to 0 and the items are reinserted at curIndex, curIndex+1, and so on,
        /// after which curIndex is reset to -1. Example: header at 3 with items at 4, 5 and 6
        /// collapses with curIndex 4 and reinserts at 4, 5 and 6.
        /// </summary>
        private void ToggleAppVisibility(string AppType, Image newButton, RotateTransform rt, bool CanProcess, ref int curIndex)
        {
            // handle touch and click toggles
            if (CanProcess)
            {
                CanProcess = false;
                if (rt.Angle == 0)
                {
                    RotateButton(newButton, rt, 45);
                    foreach (AppData item in LstNewApps)
                    {
                        if (item.Type == AppType)
                        {
                            if (curIndex < 0) curIndex = LvApps.Items.IndexOf(item.ListItem);
                            ToggleAppItem(item.ListItem as Label, 0, curIndex);
                        }
                    }
                }
                else
                {
                    RotateButton(newButton, rt, 0);
                    foreach (AppData item in LstNewApps)
                    {
                        if (item.Type == AppType)
                        {
                            ToggleAppItem(item.ListItem as Label, AppItemHeight, curIndex);
                            curIndex++;
                        }
                    }
                    curIndex = -1;
                }
                CanProcess = true;
            }
        }
        private void RotateButton(Image wBtn, RotateTransform rt, int target)
        {
            // Starts from the current angle, so the turn continues smoothly from wherever the
            // button is.
            DoubleAnimation da = new DoubleAnimation
            {
                From = rt.Angle,
                To = target,
                Duration = TimeSpan.FromSeconds(0.25)
            };

            rt.BeginAnimation(RotateTransform.AngleProperty, da);
        }
        /// <summary>
        /// Records the label height the first time any label is toggled. An expanding item is
        /// inserted before it grows, and a collapsing item is removed only when its shrink
        /// animation completes, so it stays visible while it shrinks.
        /// </summary>
        private void ToggleAppItem(Label item, double target, int curIndex)
        {
            if (item != null)
            {
                // store it to restore the animation
                if (AppItemHeight == 0)
                {
                    AppItemHeight = item.ActualHeight;
                }

                var ta = new DoubleAnimation
                {
                    From = item.ActualHeight,
                    To = target,
                    Duration = TimeSpan.FromSeconds(0.25)
                };

                // add the item before the animation
                if (target > 0)
                    LvApps.Items.Insert(curIndex, item);

                // or remove the item after the animation
                ta.Completed += (b, e) =>
                {
                    if (target == 0)
                        LvApps.Items.Remove(item);
                };

                item.BeginAnimation(Label.HeightProperty, ta);
            }
        }

        private void AddNewAppsToList(string NodePath, string AppType)
        {
            // The XPath is pathRoot plus the category path, e.g.
            // "data/content/gamemaker/memory/item".
            XmlNodeList xlst = NewAppDoc.SelectNodes(pathRoot + NodePath);

            // if there is nothing added, remove the dummy header
            if (xlst.Count == 0)
            {
                // The caller adds the category header just before this call, so the last item in
                // the list is that header.
                LvApps.Items.RemoveAt(LvApps.Items.Count - 1);
            }
            else
            {
                foreach (XmlNode node in xlst)
                {
                    AppData item = new AppData()
                    {
                        Name = node.Attributes[attName].Value,
                        Config = RootDownloadPath + node.Attributes[attConfig].Value,
                        Type = AppType
                    };

                    LvApps.Items.Add(new Label()
                    {
                        Content = Utils.GetDisplayName(item.Name),
                        Margin = new Thickness(0, -4, 0, -4)
                    });

                    // ListItem keeps the label just added, which GetSelectedApp and the toggle
                    // code use to match list rows with entries.
                    item.ListItem = (UIElement)LvApps.Items[LvApps.Items.Count - 1];
                    LstNewApps.Add(item);
                }
            }
        }
        private void AddMapViewOptionToList()
        {
            // A single fixed entry with an empty config; InstallApp has no routine for this type.
            AppData item = new AppData()
            {
                Name = Main.Translate("AddMapView"),
                Config = "",
                Type = "MapView"
            };

            LvApps.Items.Add(new Label()
            {
                Content = Utils.GetDisplayName(item.Name),
                Margin = new Thickness(0, -4, 0, -4)
            });

            item.ListItem = (UIElement)LvApps.Items[LvApps.Items.Count - 1];
            LstNewApps.Add(item);
        }
        private void AddMenuOptionToList()
        {
            // Same pattern as the map option: one fixed entry with an empty config, typed
            // "IxnoDex".
            AppData item = new AppData()
            {
                Name = Main.Translate("AddMenu"),
                Config = "",
                Type = "IxnoDex"
            };

            LvApps.Items.Add(new Label()
            {
                Content = Utils.GetDisplayName(item.Name),
                Margin = new Thickness(0, -4, 0, -4)
            });

            item.ListItem = (UIElement)LvApps.Items[LvApps.Items.Count - 1];
            LstNewApps.Add(item);
        }

        #endregion Show Available Apps

        #region Methods

        /// <summary>
        /// The only check is a length of at least two characters; on failure the label text becomes
        /// the invalid-name message, but the label is not shown here.
        /// </summary>
        private bool CheckUserName()
        {
            bool Succeeded = true;
            var email = tbName.Text;

            if (email.Length < 2)
                Succeeded = false;

            if (!Succeeded)
            {
                lblError.Text = strError[3];     /* Ongeldig e-mailadres */
            }
            return Succeeded;
        }
        /// <summary>
        /// Checks run in order: empty name, then empty password, then name length, so only the
        /// first problem is reported; any failure makes the error label visible.
        /// </summary>
        private bool CheckLoginData()
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                lblError.Text = strError[1];                                /* Vul uw e-mailadres in */
            }
            else if (string.IsNullOrWhiteSpace(tbPassword.Password))
            {
                lblError.Text = strError[2];                              /* Vul uw wachtwoord in */
            }
            else
            {
                result = CheckUserName();                                   /* controleer de syntax */
            }
            if (!result)
            {
                Utils.Show(lblError, 0.5);
            }

            return result;
        }
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            if (CheckLoginData())
            {
                HideOSK();

                /* credentials */
                var uName = tbName.Text;
                // Names with "@" are lowercased before hashing and sending; other names are sent
                // as typed.
                if (uName.Contains("@"))
                {
                    uName = uName.ToLower(); /* only mail addresses need to be lowercase ! */
                }

                var uPass = tbPassword.Password;

                /* select specific list */
                LvApps = LvNewApps;

                /* check results for LOGIN from SERVER */
                RetrieveListFromServer(uName, uPass);
                if (!String.IsNullOrWhiteSpace(lblError.Text)) return;
            }
        }

        /// <summary>
        /// The hash is the MD5 of a fixed prefix, the password and the reversed name (e.g. "ab"
        /// becomes "ba"). The configured extra key is Base64-decoded and lowercased. A reply
        /// starting with "#" is shown without the "#"; a reply shorter than 30 characters is shown
        /// as the retrieval error if it is empty and as the login error otherwise; any longer reply
        /// is parsed as the app list.
        /// </summary>
        private void RetrieveListFromServer(string uName, string uPass)
        {
            /* create the Security Key */
            var hashKey = Utils.GetMd5Hash("HASH_SALT_PLACEHOLDER" + uPass + Utils.Reverse(uName));
            string appCode = "ixnodex";

            string extraKey = Settings.sMain.config.ExtraKey;
            extraKey = Utils.Base64Decode(extraKey).ToLower();

            var arguments = new NameValueCollection
            {
                ["u"] = uName,
                ["p"] = uPass,
                ["h"] = hashKey,
                ["app"] = appCode,
                ["extratt"] = extraKey
            };

            var response = SendForm(arguments);

            // Inside Visual Studio the raw reply is parsed again and saved as result.xml.
            if (Utils.IsInVisualStudio() && response != "" && !response.Contains("ERROR"))
            {
                var teXml = new XmlDocument();
                teXml.LoadXml(response);
                Utils.SaveXML(teXml, "result.xml", true);
            }

            if (response.StartsWith("#"))
            {
                response = response.Substring(1);
                lblError.Text = response;
                Utils.Show(lblError, 0.5);
            }
            else if (response.Length < 30)
            {
                if (response == string.Empty)
                    lblError.Text = strError[5];        /* Fout bij ophalen van de gegevens */
                else
                    lblError.Text = strError[0];        /* Inloggen mislukt */
                Utils.Show(lblError, 0.5);
            }
            else
            {
                accountError = false;
                if (LoadData(response))
                {
                    ShowNewApps();
                }
                else
                {
                    Utils.Show(lblError, 0.5);
                }
            }

        }
        /// <summary>
        /// Posts the form to Utils.ServerUrl(BaseUrl) and decodes the reply as UTF-8. Any exception
        /// is reported with code 401 and returns an empty string, which RetrieveListFromServer
        /// shows as the retrieval error.
        /// </summary>
        private string SendForm(NameValueCollection formData)
        {
            try
            {
                using (var client = new WebClient())
                {
                    var responseBytes = client.UploadValues(Utils.ServerUrl(BaseUrl), "POST", formData);
                    string responseString = Encoding.UTF8.GetString(responseBytes);
                    return responseString;
                }
            }
            catch (WebException wex)
            {
                Obraro.BugReporter.ReportBug(401, "[WebError] " + formData.ToString(), wex);
                return "";
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(401, formData.ToString(), ex);
                return "";
            }
        }
        private void ShowNewApps()
        {
            Utils.Hide(grdLogin, 0.5);
            Utils.Show(GrdNewApps, 0.5);
        }

        /// <summary>
        /// Public and static, so it can be changed from outside; it is passed through
        /// Utils.ServerUrl on every send.
        /// </summary>
        public static string BaseUrl = "https://license.appvendor.example/content/pages/license/php/appmenu/checkUser.php";
        #endregion Methods

        /// <summary>
        /// Section records the last step reached so that a failed kill or dispose can be reported
        /// with code 880; OSKProc is cleared only after both succeed.
        /// </summary>
        private void HideOSK()
        {
            if (OSKProc != null)
            {
                var Section = "";
                try
                {
                    Section = "kill";
                    OSKProc.Kill();
                    Section = "dispose";
                    OSKProc.Dispose();
                    Section = "null";
                    OSKProc = null;
                }
                catch (Exception ex)
                {
                    Obraro.BugReporter.ReportBug(880, Section, ex);
                }
            }
        }
        private void BtnShowAppList_Click(object sender, RoutedEventArgs e)
        {
            // Hides this control over 0.3 seconds.
            Utils.Hide(this, 0.3);
        }
    }
}
