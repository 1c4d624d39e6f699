/*
 * Builds a tool column in a StackPanel: two text lines for the project and result folder, followed
 * by six buttons whose clicks mostly forward to the ScenaWizMain instance. Teken creates the
 * controls and then calls Vul with no project. Vul shows the current project and folder, sets
 * ResultDir, and enables all buttons only when ResultDir is non-empty. Vul writes to the text
 * blocks that Teken creates, so Teken must run first.
 */
using System.Windows.Controls;
using System.IO;
using System.Diagnostics;

namespace Obraro
{
    public class ScenaWizToolTab:IWisbaar
    {
        private TextBlock _tbProjectName;
        private TextBlock _tbResultDir;
        private Button _btnScenarioLog;
        private Button _btnTest;
        private Button _btnCheck;
        private Button _btnScan;
        private Button _btnExplore;
        private Button _btnHelp;

        //====================================================================================
        public ScenaWizMain Main { get; private set; }

        //------------------------------------------------------------------------------------
        public string ResultDir { get; private set; }

        //====================================================================================
        public ScenaWizToolTab(ScenaWizMain parent) 
        {
            // All button handlers except explore call into this reference, so they must not fire
            // after Vernietig has cleared it.
            Main = parent;
        }
        //------------------------------------------------------------------------------------
        public void Vernietig()
        {
            Main = null;
        }

        //------------------------------------------------------------------------------------
        public bool HasResultDir
        {
            get
            {
                return !string.IsNullOrEmpty(ResultDir);
            }
        }

        //------------------------------------------------------------------------------------
        public string ConfigFilePad { get { return HasResultDir ? Path.Combine(ResultDir, "Resources", "Config.xml") : string.Empty; } }

        //------------------------------------------------------------------------------------
        public void Teken(StackPanel p)
        {
            _tbProjectName = DoTekenTextBlock(p);
            _tbResultDir = DoTekenTextBlock(p);
            _btnScenarioLog = DoTekenButton(p, @"scenario log", btnScenarioLog_Click);
            _btnTest = DoTekenButton(p, @"test", btnTest_Click); 
            _btnCheck = DoTekenButton(p, @"check", btnCheck_Click);
            _btnScan = DoTekenButton(p, @"scan", btnScan_Click);
            _btnExplore = DoTekenButton(p, @"explore", btnExplore_Click);
            _btnHelp = DoTekenButton(p, "documentatie", btnHelp_Click);
            // Starts in the no-project state, so every button is disabled until a real Vul call.
            Vul(null, string.Empty);
        }

        //------------------------------------------------------------------------------------
        public void Vul(DefScenaProject curProject, string resultDir)
        {
            // Without a project ResultDir is emptied whatever folder is passed, so the buttons
            // stay disabled.
            ResultDir = curProject == null ? string.Empty : resultDir;
            if (curProject == null)
            {
                _tbProjectName.Text = "Project = < geen >";
                _tbResultDir.Text = string.Empty;
            }
            else
            {
                _tbProjectName.Text = "Project = " + curProject.ProjectName;
                // A project with an empty folder shows "Geen geldig pad." and still disables the
                // buttons through the empty ResultDir.
                _tbResultDir.Text = string.IsNullOrEmpty(ResultDir) ? "Geen geldig pad." : resultDir;
            }

            // One flag drives all six buttons, including documentation, so none is usable without
            // a result folder.
            bool vullen = !string.IsNullOrEmpty(ResultDir);

            Lib.Controls.SetEnabled(_btnScenarioLog, vullen);
            Lib.Controls.SetEnabled(_btnTest, vullen);
            Lib.Controls.SetEnabled(_btnCheck, vullen);
            Lib.Controls.SetEnabled(_btnScan, vullen);
            Lib.Controls.SetEnabled(_btnExplore, vullen);
            Lib.Controls.SetEnabled(_btnHelp, vullen);
        }

        //------------------------------------------------------------------------------------
        private TextBlock DoTekenTextBlock(StackPanel parent)
        {
            TextBlock tb = new TextBlock();
            tb.Margin = new System.Windows.Thickness(10);

            parent.Children.Add(tb);

            return tb;
        }

        //------------------------------------------------------------------------------------
        private Button DoTekenButton(StackPanel parent, string tekst, System.Windows.RoutedEventHandler handler)
        {
            Button btn = new Button();
            btn.Click += handler;
            // Every tool button has the same fixed 150 x 30 size and sits left-aligned in the
            // panel.
            btn.Width = 150;
            btn.Height = 30;
            btn.Margin = new System.Windows.Thickness(10);
            btn.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            var tb = new TextBlock() { Text = tekst };
            btn.Content = tb;
            parent.Children.Add(btn);

            return btn;
        }

        //------------------------------------------------------------------------------------
        private void btnScenarioLog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Main.ShowScenarioLog();
        }

        //------------------------------------------------------------------------------------
        private void btnTest_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Main.TestResult();
        }

        //------------------------------------------------------------------------------------
        private void btnCheck_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Main.StartCheck();
        }

        //------------------------------------------------------------------------------------
        private void btnScan_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Main.ExecToolScan();
        }

        //------------------------------------------------------------------------------------
        private void btnExplore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hands the folder path to Process.Start; the button is enabled only when ResultDir is
            // non-empty, so a path is always passed here.
            Process.Start(ResultDir);
        }

        //------------------------------------------------------------------------------------
        private void btnHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Main.CreateAndOpenHelp(string.Empty);
        }
    }
}
