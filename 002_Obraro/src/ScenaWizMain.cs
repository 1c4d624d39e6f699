/*
 * Builds and drives the scenario wizard window: a tab control with a scenario tab, a tools tab and
 * a log tab. The scenario tab holds the project list on the left, validated input controls on the
 * right and buttons at the bottom. Teken must run first: it loads the settings through
 * DefScenaWiz.ReadOrCreate, creates the validator, builds the tabs and binds the project list to
 * the loaded projects. Selecting a project stores the edited control values in the previous
 * project before loading the new one, and save and delete write the whole settings file. Checking
 * a config file and building a scenario run on BackgroundWorkers behind a wait window with the
 * tabs disabled, and the resulting log file is shown in the log tab when they finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace Obraro
{
    public class ScenaWizMain : IWisbaar
    {
        /// <summary>
        /// Pixel width of the project list column in the scenario tab.
        /// </summary>
        public const int cListboxWidth = 200;
        /// <summary>
        /// Name of the folder under the executable's directory that holds one output subfolder per
        /// project code.
        /// </summary>
        public const string cScenaWizOutputDir = "ScenaWizOutput";

        private TabControl _tabs;
        private TabItem _tabScenario;
        private TabItem _tabTool;
        private TabItem _tabLog;
        private ScenaWizWindow _window;
        private MetaAppInfo _appInfo;
        private DefScenaWiz _data;
        private ScenaWizValidator _validator;
        private ScenaWizToolTab _tools;
        private ScenaWizWait _waitObject;
        private ListBox _lstProjects;
        private TextBox _txtLog;
        private Button _btnDelete;
        /// <summary>
        /// A new worker is created for every run; the matching Vernietig helper detaches and
        /// disposes the previous one first.
        /// </summary>
        private BackgroundWorker _bwCheck = null;
        private BackgroundWorker _bwScenario = null;

        /// <summary>
        /// Project whose data is currently loaded in the validator's controls, null when nothing is
        /// selected; it is set only by ActiveerProject.
        /// </summary>
        public DefScenaProject CurProject { get; private set; }

        public ScenaWizMain(ScenaWizWindow window)
        {
            _window = window;
            _tools = new ScenaWizToolTab(this);
            _waitObject = new ScenaWizWait(window);
        }

        public void Vernietig()
        {
            CurProject = null;
            _window = null;
            _data = Wisser.RuimOp<DefScenaWiz>(_data);
            _validator = Wisser.RuimOp<ScenaWizValidator>(_validator);
            _tools = Wisser.RuimOp<ScenaWizToolTab>(_tools);
            _waitObject = Wisser.RuimOp<ScenaWizWait>(_waitObject);
            VernietigBackgroundWorkerScenario();
        }

        public ScenaWizWindow Wndw
        {
            get { return _window; }
        }

        public void Teken()
        {
            // Order matters: the validator must exist before TekenTabs, because the scenario tab
            // registers its validation controls with it, and the project list that TekenTabs
            // creates must exist before InitMasterDetail binds it.
            _data = DefScenaWiz.ReadOrCreate();
            _appInfo = MetaAppInfo.Create();
            _validator = new ScenaWizValidator(this, _appInfo);
            _window.Title = "Scenario wizard voor " + _appInfo.WerkNaam + "-vullingen (versie " + _appInfo.SpelVersieNummer + ")";
            TekenTabs();
            InitMasterDetail();
        }

        private void SelecteerTab(TabItem item)
        {
            // The selection is queued on the window's dispatcher instead of being applied at once,
            // so it takes effect after the current handler returns; the tab is found by the index
            // of the stored TabItem.
            _window.Dispatcher.BeginInvoke(new Action(() => _tabs.SelectedIndex = _tabs.Items.IndexOf(item)));
        }

        public void StartCheck()
        {
            // Does nothing without a current project or when StartupPars.CheckPadForConfig rejects
            // the config path taken from the tools tab; otherwise it shows the wait window, locks
            // the tabs and checks the file in the background.
            if (CurProject != null)
            {
                string pad = _tools.ConfigFilePad;
                if (StartupPars.CheckPadForConfig(pad))
                {
                    _waitObject.Teken("Even geduld a.u.b.", "Bezig met het controleren van de config file. Dit kan even duren.", 400.0, 240.0);
                    EnableTabs(false);
                    StartBackgroundWorkerCheck(pad);
                }
            }
        }

        private void StartBackgroundWorkerCheck(string configFilePad)
        {
            VernietigBackgroundWorkerCheck();
            _bwCheck = new BackgroundWorker();
            _bwCheck.DoWork += _bw_check_DoWork;
            _bwCheck.RunWorkerCompleted += _bw_check_RunWorkerCompleted;
            _bwCheck.RunWorkerAsync(configFilePad);
        }

        private void _bw_check_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread, so it touches no WPF controls; it only reads and checks the
            // config file and hands the path of the produced log file back as the result.
            string szConfigFilePad = e.Argument as string;
            XmlElement el = XmlHelper.GetRootNode(szConfigFilePad, false, true);
            CheckData d = ConfigChecker.CheckConfig(el, true, false);
            e.Result = d.PadLogFile;
        }

        private void _bw_check_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When DoWork threw, reading e.Result would itself throw, so the path becomes null
            // instead; ToonLogFile then finds no file and shows an empty log.
            string szPad = e.Error == null ? e.Result as string : null;
            // RunWorkerCompleted is raised back on the UI thread, which is why the wait window can
            // be closed and the tabs re-enabled here.
            _waitObject.Sluit();
            EnableTabs(true);
            ToonLogFile(szPad);
        }

        private void VernietigBackgroundWorkerCheck()
        {
            if (_bwCheck != null)
            {
                _bwCheck.DoWork -= _bw_check_DoWork;
                _bwCheck.Dispose();
                _bwCheck = null;
            }
        }

        public void AddProject()
        {
            DefScenaProject proj = _data.AddProject();
            // Projecten is a plain List and does not notify the ListBox, so Items.Refresh is
            // needed before the new project can be selected; selecting it fires SelectionChanged
            // and so ActiveerProject.
            _lstProjects.Items.Refresh();
            _lstProjects.SelectedItem = proj;
            _lstProjects.ScrollIntoView(proj);
        }

        public void DeleteProject()
        {
            if (CurProject != null)
            {
                MessageBoxResult dr = MessageBox.Show(_window, "Weet je zeker dat je dit project wil wissen? Directory wordt verwijderd en alle wijzigingen worden opgeslagen.", "Bevestig.", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dr == MessageBoxResult.Yes)
                {
                    // The code is read before removal because it names the output folder that is
                    // deleted next.
                    string pc = CurProject.ProjectCode;
                    _data.RemoveProject(CurProject);
                    DeleteProjectOutputDir(pc);
                    // The settings file is written at once, as the confirmation text says, so the
                    // removal is stored without pressing save.
                    _data.Write();
                    _lstProjects.Items.Refresh();
                    // Passing null clears the detail controls and disables the delete button.
                    ActiveerProject(null);
                }
            }
        }

        public void Save()
        {
            // Control values are copied into the current project first so the written XML contains
            // the latest edits; the refresh shows a changed project name in the list.
            _validator.ControlsToXml(CurProject);
            _lstProjects.Items.Refresh();
            _data.Write();
        }

        public void CreateAndOpenHelp(string anchor)
        {
            string helpPath = DocumentCreator.TargetPad(StartupPars.ExeDir, _appInfo);
            // The help page is generated only when the target file does not exist yet; otherwise
            // the existing file is opened.
            if (!File.Exists(helpPath))
            {
                helpPath = DocumentCreator.CreateDocument();
            }
            ShowHtml(helpPath);
        }

        public void CreateAndOpenScenarioSheet()
        {
            string szPath = _validator.CurSheetPath;
            // Nothing opens when the validator reports no sheet path; otherwise the sheet is
            // regenerated from the validated scenario on every call.
            if(!string.IsNullOrEmpty(szPath))
            {
                ScenarioBase scenario = _validator.ValidatedScenario;
                ScenarioSheet.CreateDocument(szPath, scenario, _appInfo);
                ShowHtml(szPath);
            }
        }

        public void OpenThemaInvent()
        {
            string srcDir = _validator.ValidatedInputDirectory;
            DataPack thema = _validator.ValidatedThemaFile;
            if (thema != null)
            {
                // Both directory arguments are the validated input directory.
                ThemaFileInvent cls = new ThemaFileInvent(srcDir, srcDir);
                string szPath = cls.CreateDocument(thema);
                ShowHtml(szPath);
            }
        }

        public void NaarTools()
        {
            SelecteerTab(_tabTool);
        }
        
        private void ToonLogFile(string path)
        {
            string szScenarioLog = string.Empty;
            // File.Exists returns false for a null or empty path, so a missing or failed log
            // leaves the log box empty instead of throwing.
            if (File.Exists(path))
            {
                szScenarioLog = File.ReadAllText(path);
            }
            _txtLog.Text = szScenarioLog;
            SelecteerTab(_tabLog);
        }

        private void ShowHtml(string filePad)
        {
            if(File.Exists(filePad))
            {
                try
                {
                    // Opens the file with its associated program, for an HTML page the default
                    // browser; a failure to start is ignored.
                    Process.Start(filePad);//Start een html pagina
                }
                catch
                {

                }
            }
        }

        public void StartScenario()
        {
            if(CurProject != null)
            {
                // Edits are copied into the project before its XML element is used as the scenario
                // start parameters.
                _validator.ControlsToXml(CurProject);
                XmlElement el = CurProject.GetXmlElement();
                DefSettingScenarioStart pars = new DefSettingScenarioStart(StartupPars.Settings, el);
                string szProjectOutputDir = StartupPars.Settings.OutputDir;
                // The run only starts when the project's output directory matches the configured
                // output directory, as judged by Lib.IsGelijk, and that directory exists;
                // otherwise the call does nothing.
                if (Lib.IsGelijk(CurProject.OutputDir, szProjectOutputDir) && Directory.Exists(szProjectOutputDir))
                {
                    bool ok = true;
                    // A non-empty directory needs confirmation; confirming sets
                    // OverschrijfOutputDir so the run may overwrite it, and declining cancels the
                    // run.
                    if (!Lib.IO.DirExistsAndIsEmpty(szProjectOutputDir))
                    {
                        MessageBoxResult dr = MessageBox.Show(_window, "De directorie: " + szProjectOutputDir + " is niet leeg en zal overschreven worden." + Environment.NewLine + Environment.NewLine + "Weet u zeker dat u wil doorgaan?", "Waarschuwing.", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        ok = dr == MessageBoxResult.Yes;
                        if(ok)
                        {
                            pars.OverschrijfOutputDir = true;
                        }
                    }
                    if (ok)
                    {
                        _waitObject.Teken("Even geduld a.u.b.", "Bezig met het samenstellen van een nieuwe vulling. Dit kan even duren.", 400.0, 240.0);
                        EnableTabs(false);
                        StartBackgroundWorkerScenario(pars);
                    }
                }
            }
        }

        private void StartBackgroundWorkerScenario(DefSettingScenarioStart pars)
        {
            // Exceptions while creating or starting the worker are caught here and not passed on.
            try
            {
                VernietigBackgroundWorkerScenario();
                _bwScenario = new BackgroundWorker();
                _bwScenario.DoWork += _bw_scenario_DoWork;
                _bwScenario.RunWorkerCompleted += _bw_scenario_RunWorkerCompleted;
                _bwScenario.RunWorkerAsync(pars);
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
            }
        }

        private void _bw_scenario_DoWork(object sender, DoWorkEventArgs e)
        {
            // Exceptions from CreateScenario are caught here, so RunWorkerCompleted sees no error
            // and a null result, and the log tab then shows empty text.
            try
            {
                DefSettingScenarioStart pars = e.Argument as DefSettingScenarioStart;
                string szLogFile = ScenarioStarter.CreateScenario(pars, true);
                e.Result = szLogFile;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        private void _bw_scenario_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string szPad = e.Result as string;
            _waitObject.Sluit();
            _validator.StartValidatie();
            EnableTabs(true);
            ToonLogFile(szPad);
        }

        private void VernietigBackgroundWorkerScenario()
        {
            if (_bwScenario != null)
            {
                _bwScenario.DoWork -= _bw_scenario_DoWork;
                _bwScenario.Dispose();
                _bwScenario = null;
            }
        }

        public void CreateThemaFile()
        {
            // Needs a validated, existing input directory as the target; the user then picks the
            // source directory, and the dialog starts from the one remembered last time.
            string inDir = _validator.ValidatedInputDirectory;
            if (!string.IsNullOrEmpty(inDir) && Directory.Exists(inDir))
            {
                string szCaption = "Selecteer de bron directorie.";
                string SrcDir = SelectDir(szCaption, LastThemaFileInputDir());
                if (!string.IsNullOrEmpty(SrcDir))
                {
                    bool ok = true;
                    // A thema file already found by the validator would be overwritten, so the
                    // user must confirm; declining skips the creation, but the chosen source is
                    // still remembered.
                    if (_validator.ValidatedThemaFile != null)
                    {
                        MessageBoxResult dr = MessageBox.Show(_window, "De input directorie bevat een thema file. Deze zal overschreven worden." + Environment.NewLine + Environment.NewLine + "Weet u zeker dat u wil doorgaan?", "Waarschuwing.", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        ok = dr == MessageBoxResult.Yes;
                    }
                    if(ok)
                    {
                        string szLogFile = ThemaFileManager.CreateThemaFile(SrcDir, inDir, true, false);
                        _validator.StartValidatie();
                        ToonLogFile(szLogFile);
                    }
                    // Stored and written to the settings file whatever the outcome, so the next
                    // dialog opens at this directory.
                    SetLastThemaFileInputDir(SrcDir);
                }
            }
        }

        public void UnpackThemaFile()
        {
            string szCaption = "Selecteer een (LEGE!) doel directorie.";
            string trgDir = SelectDir(szCaption, LastThemaFileOutputDir());
            if (!string.IsNullOrEmpty(trgDir))
            {
                // The target must be an existing, empty directory; the thema file from the
                // validated input directory is unpacked into it.
                if (Lib.IO.IsLegeBestaandeDir(trgDir))
                {
                    string szLogFile = ThemaFileManager.UnpackThemaFile(_validator.ValidatedInputDirectory, trgDir, false, false);
                    _validator.StartValidatie();
                    ToonLogFile(szLogFile);
                }
                else
                {
                    MessageBox.Show(_window, "De geselecteerde directory is niet leeg.", "Ongeldige invoer.", MessageBoxButton.OK);
                }
                // Remembered even when the directory was rejected, so the next dialog starts at
                // the same place.
                SetLastThemaFileOutputDir(trgDir);
            }
        }

        private string SelectDir(string caption, string startPath)
        {
            string s = string.Empty;
            using (System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Rooting the dialog at MyComputer allows any drive to be reached, and
                // SelectedPath preselects the remembered folder. Cancel yields an empty string,
                // which callers treat as no choice.
                fbd.RootFolder = Environment.SpecialFolder.MyComputer;
                fbd.SelectedPath = startPath;
                fbd.Description = caption;
                System.Windows.Forms.DialogResult dr = fbd.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    s = fbd.SelectedPath;
                }
                else
                {
                    s = string.Empty;
                }
            }
            return s;
        }
        
        private string LastThemaFileInputDir()
        {
            // Falls back to an empty path when no settings are loaded, that is before Teken or
            // after Vernietig.
            return _data != null ? _data.LastThemaFileInputDir : string.Empty;
        }

        private void SetLastThemaFileInputDir(string value)
        {
            if (_data != null)
            {
                _data.LastThemaFileInputDir = value;
                // Each change is written to disk at once, together with any other pending changes
                // in the same settings document.
                _data.Write();
            }
        }

        private string LastThemaFileOutputDir()
        {
            return _data != null ? _data.LastThemaFileOutputDir : string.Empty;
        }

        private void SetLastThemaFileOutputDir(string value)
        {
            if (_data != null)
            {
                _data.LastThemaFileOutputDir = value;
                _data.Write();
            }
        }


        public void ShowScenarioLog()
        {
            // Shows the scenario log kept in the validated output directory, at the path
            // ScenarioStarter.LogFilePath builds.
            string szPad = ScenarioStarter.LogFilePath(_validator.ValidatedOutputDirectory);
            ToonLogFile(szPad);
        }

        public void VulTools()
        {
            _tools.Vul(CurProject, _validator.ValidatedOutputDirectory);
        }

        public void TestResult()
        {
            // The path is empty when no output directory is validated, and then nothing is
            // started.
            string szPad = GetOutputDirExePath();
            if(!string.IsNullOrEmpty(szPad))
            {
                Lib.StartApp(szPad);
            }
        }

        public void ExecToolScan()
        {
            string szPad = GetOutputDirExePath();
            // Runs the built executable with the argument scan and waits for it to exit, so the
            // calling thread is held until the scan ends.
            Process proc = new Process();
            proc.StartInfo = new ProcessStartInfo()
            {
                FileName = szPad,
                Arguments = "scan"
            };
            proc.Start();
            proc.WaitForExit();
        }

        private string GetOutputDirExePath()
        {
            string szPad = string.Empty;
            if (!string.IsNullOrEmpty(_validator.ValidatedOutputDirectory))
            {
                // The executable is looked for in the output directory under the app's WerkNaam:
                // WerkNaam Abc gives Abc.exe inside that directory.
                szPad = Path.Combine(_validator.ValidatedOutputDirectory, _appInfo.WerkNaam + ".exe");
            }
            return szPad;
        }

        private void InitMasterDetail()
        {
            // Items show each project's ProjectName; the list uses the same List instance as
            // _data, so additions and removals there need an Items.Refresh to appear.
            _lstProjects.DisplayMemberPath = "ProjectName";
            _lstProjects.ItemsSource = _data.Projecten;
            ActiveerProject(null);
        }

        private void ActiveerProject(DefScenaProject newProject)
        {
            // The validator is disabled during the swap and re-enabled before one explicit
            // validation pass. The old project's control values must be stored before
            // XmlToControls overwrites the controls, or those edits are lost.
            _validator.IsEnabled = false;
            DefScenaProject oldProject = CurProject;
            _validator.ControlsToXml(oldProject);
            _validator.XmlToControls(newProject);
            CurProject = newProject;
            _validator.IsEnabled = true;
            _validator.StartValidatie();
            // Delete is only possible while a project is selected.
            _btnDelete.IsEnabled = newProject != null;
            _lstProjects.Items.Refresh();
        }

        private void SchrijfWindowToXml(DefScenaProject trg)
        {
            if(_validator != null)
            {
                _validator.ControlsToXml(trg);
            }
        }

        public void EnableTabs(bool value)
        {
            if(_tabs != null)
            {
                _tabs.IsEnabled = value;
            }
        }

        private void TekenTabs()
        {
            // The tabs are only built when the window content is a Grid, and the tab control is
            // added as one of its children.
            Grid root = _window.Content as Grid;
            if (root != null)
            {
                _tabs = new TabControl();

                TabItem tab = new TabItem();
                tab.Header = "scenario";
                Grid gScenario = new Grid();
                tab.Content = gScenario;
                _tabs.Items.Add(tab);
                TekenScenarioTab(gScenario);
                _tabScenario = tab;

                tab = new TabItem();
                tab.Header = "tools";
                Grid gTools = new Grid();
                tab.Content = gTools;
                _tabs.Items.Add(tab);
                TekenToolsTab(gTools);
                _tabTool = tab;

                tab = new TabItem();
                tab.Header = "Log";
                _txtLog = new TextBox()
                {
                    Background = Brushes.AntiqueWhite
                };
                _txtLog.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                _txtLog.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                // Courier New is monospaced, so column-aligned log text stays aligned.
                _txtLog.FontFamily = new FontFamily("Courier New");
                tab.Content = _txtLog;
                _tabs.Items.Add(tab);
                _tabLog = tab;

                root.Children.Add(_tabs);
            }
        }

        private void TekenScenarioTab(Grid g)
        {
            if (g != null)
            {
                // Two rows: the top one takes all remaining height, and the bottom one is a fixed
                // 50-pixel strip for the buttons.
                g.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1.0, GridUnitType.Star)
                });
                g.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(50.0)
                });

                Grid gTop = new Grid();
                // The top row is split into a fixed-width column for the project list and a column
                // that takes the rest of the width for the validation controls.
                gTop.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(cListboxWidth)
                });
                gTop.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                });
                Grid.SetRow(gTop, 0);
                g.Children.Add(gTop);

                Grid left = new Grid();
                Grid.SetColumn(left, 0);
                gTop.Children.Add(left);

                StackPanel right = new StackPanel()
                {
                    Background = new SolidColorBrush(Colors.Transparent),
                    Orientation = Orientation.Vertical
                };
                Grid.SetColumn(right, 1);
                gTop.Children.Add(right);
                // Validation controls are registered with the validator in this order, each placed
                // in the right-hand panel with the name given; the start and test entries get an
                // empty name.
                _validator.AddValidatie<ScenaWizValProjectName>(right, "ProjectName");
                _validator.AddValidatie<ScenaWizValscenarioName>(right, "Scenario");
                _validator.AddValidatie<ScenaWizValInputDir>(right, "InPutDir");
                _validator.AddValidatie<ScenaWizValThemaName>(right, "Thema");
                _validator.AddValidatie<ScenaWizValParameters>(right, "ParameterWaarden");
                _validator.AddValidatie<ScenaWizValOutputDir>(right, "OutPutDir");
                _validator.AddValidatie<ScenaWizValStart>(right, "");
                _validator.AddValidatie<ScenaWizValTest>(right, "");

                _lstProjects = TekenProjectLijst(left);

                DockPanel ctrlPanel = new DockPanel()
                {
                    Height = 50.0,
                    Background = new SolidColorBrush(Colors.Transparent),
                    VerticalAlignment = System.Windows.VerticalAlignment.Bottom
                };
                Grid.SetRow(ctrlPanel, 1);
                g.Children.Add(ctrlPanel);
                // The buttons dock to the right, so the first one added sits rightmost: from right
                // to left the strip reads save, verwijder, nieuw, help.
                TekenCtrlButton(ctrlPanel, "save", btnSave_Click);
                // The delete button is kept in a field so ActiveerProject can enable it only while
                // a project is selected.
                _btnDelete = TekenCtrlButton(ctrlPanel, "verwijder", btnDelete_Click);
                TekenCtrlButton(ctrlPanel, "nieuw", btnNew_Click);
                TekenCtrlButton(ctrlPanel, "help", btnHelp_Click);
            }
        }

        private ListBox TekenProjectLijst(Grid parent)
        {
            ListBox list = new ListBox();
            list.BorderThickness = new Thickness(1.0);
            list.Margin = new Thickness(4.0, 4.0, 4.0, 4.0);
            list.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            parent.Children.Add(list);
            list.SelectionChanged += ProjectLijst_SelectionChanged;
            return list;
        }

        private void ProjectLijst_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox list = sender as ListBox;
            if (list != null)
            {
                // A cleared selection gives null, which ActiveerProject treats as no project.
                DefScenaProject proj = list.SelectedItem as DefScenaProject;
                ActiveerProject(proj);
            }
        }

        private Button TekenCtrlButton(DockPanel parent, string tekst, RoutedEventHandler handler)
        {
            Button btn = new Button();
            btn.Click += handler;
            btn.Width = 60;
            btn.Height = 30;
            btn.Margin = new Thickness(10.0);
            btn.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            DockPanel.SetDock(btn, Dock.Right);
            TextBlock tb = new TextBlock()
            {
                Text = tekst
            };
            btn.Content = tb;
            parent.Children.Add(btn);
            return btn;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            AddProject();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteProject();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            string szAnchor = DocumentCreator.GetAnchorNameFromSectie(enumMetaSectie.ScenarioBeschrijvingen);
            _validator.Main.CreateAndOpenHelp(szAnchor);
        }

        //ctrls Tools Tab
        private void TekenToolsTab(Grid g)
        {
            if (g != null)
            {
                StackPanel right = new StackPanel()
                {
                    Background = new SolidColorBrush(Colors.Transparent),
                    Orientation = Orientation.Vertical
                };
                Grid.SetColumn(right, 1);
                g.Children.Add(right);
                _tools.Teken(right);
            }
        }

        public static string GetOutputRootDir()
        {
            // The output root is the ScenaWizOutput folder next to the executable; each project's
            // default output directory is a subfolder named after its project code.
            return Path.Combine(StartupPars.ExeDir, cScenaWizOutputDir);
        }

        public static string GetDefaultOutputDir(string projectCode)
        {
            return Path.Combine(GetOutputRootDir(), projectCode);
        }

        public string CreateOutputDir()
        {
            // Returns the project's default output directory and creates it, and the root, when
            // needed. A project without a code first gets the lowest free code, which is written
            // to the settings file at once. Returns an empty string when no project is selected.
            string szPad = string.Empty;
            if (CurProject != null)
            {
                szPad = CurProject.ProjectCode;
                if (string.IsNullOrEmpty(szPad))
                {
                    szPad = GetNewProjectCode();
                    CurProject.ProjectCode = szPad;
                    _data.Write();
                }
                CreateProjectOutputDir(szPad);
                szPad = GetDefaultOutputDir(szPad);
            }
            return szPad;
        }

        public static string GetProjectCode(string stam, int volgnummer)
        {
            // Pads the number to at least four digits: stam Abc with 7 gives Abc0007, and with
            // 12345 gives Abc12345, since PadLeft never truncates.
            return stam + volgnummer.ToString().PadLeft(4, '0');
        }

        public static int GetVolgnummerFromProjectCode(string code, string stam)
        {
            // Returns -1 when the code does not begin with stam or the remainder is not an
            // integer; Abc0007 with stam Abc gives 7.
            int volgnummer = -1;
            if(Lib.BegintMet(code, stam))
            {
                string sz = Lib.Vervang(code, stam, "");
                volgnummer = XmlHelper.GetIntValue(sz, -1);
            }
            return volgnummer;
        }

        private string GetNewProjectCode()
        {
            string stam = _appInfo.WerkNaam;
            List<int> usedInXml = _data.GetUsedCodeVolgnummers(stam);
            List<int> usedInOutputRoot = GetVolgnummersInOutputRoot(stam);
            string szCode = string.Empty;
            // Counts up from 1 to the first number used neither by a project code in the settings
            // nor by a folder in the output root, so used numbers {1, 2, 4} give 3. The loop
            // always ends because both used lists are finite.
            int vol = 0;
            while (string.IsNullOrEmpty(szCode))
            {
                vol++;
                bool inUse = usedInXml.Contains(vol) || usedInOutputRoot.Contains(vol);
                if (!inUse)
                {
                    szCode = GetProjectCode(stam, vol);
                }
            }
            return szCode;
        }

        public List<int> GetVolgnummersInOutputRoot(string stam)
        {
            List<int> volgnummers = new List<int>();
            string dir = ScenaWizMain.GetOutputRootDir();
            if (Directory.Exists(dir))
            {
                // Only the folder names matter, so the full paths are cut to their last segment
                // before they are parsed.
                IEnumerable<string> dirs = Directory.GetDirectories(dir).Select(x => Path.GetFileName(x));
                foreach (string pd in dirs)
                {
                    int volgnummer = ScenaWizMain.GetVolgnummerFromProjectCode(pd, stam);
                    if(volgnummer > -1)
                    {
                        volgnummers.Add(volgnummer);
                    }
                }
            }
            return volgnummers;
        }

        private void CreateProjectOutputDir(string code)
        {
            // An empty code creates nothing. CreateDirectory does nothing for a folder that
            // already exists, and any failure is ignored.
            if (!string.IsNullOrEmpty(code))
            {
                try
                {
                    string rootDir = GetOutputRootDir();
                    Directory.CreateDirectory(rootDir);
                    string trgDir = GetDefaultOutputDir(code);
                    Directory.CreateDirectory(trgDir);
                }
                catch
                {

                }
            }
        }

        private void DeleteProjectOutputDir(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                try
                {
                    string trgDir = GetDefaultOutputDir(code);
                    if (Directory.Exists(trgDir))
                    {
                        // Without the recursive flag, Directory.Delete removes only an empty
                        // folder; any exception is caught, so the project removal still continues.
                        Directory.Delete(trgDir);
                    }
                }
                catch
                {

                }
            }
        }
    }
}
