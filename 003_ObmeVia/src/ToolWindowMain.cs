/*
 * Drives the small waiting window of a command-line tool. Teken picks the tool from the start
 * info; if one is found, it shows the window with the tool's waiting text and starts the work. The
 * Closing handler keeps the window open while the tool is busy and asks the tool to cancel
 * instead. The log, counter, package and progress members do nothing here.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MessageBox = System.Windows.MessageBox;

namespace ObmeVia
{
    public class ToolWindowMain : IWisbaar, IDebugWindowMain
    {
        #region fields

        private ToolWindowWPF _window;
        private ToolLogicBase _tool;

        #endregion

        public ToolWindowMain(ToolWindowWPF window)
        {
            _window = window;
        }

        #region IWisbaar

        /// <summary>
        /// If no tool matches the start info, nothing is drawn and no work starts.
        /// </summary>
        public void Teken()
        {
            // MOET vooraf laadbaar zijn met  args (me.executable, tool_..., %monitor_config%     
            var startInfo = MonitorStartInfo.Create("", "");

            _tool = ToolLogicBase.GetToolLogic(this, startInfo.ServiceTag, startInfo.MonitorConfigPath);
            if (_tool != null)
            {
                this.DoTeken(_window);
                _tool.StartWork(); // very first start
            }
        }

        public void Vernietig()
        {
            _window = Wisser.Close(_window);
        }

        #endregion

        #region properties

        public ToolWindowWPF Wndw { get { return _window; } }

        public bool IsBusy { get { return _tool != null && _tool.IsBusy; } }

        #endregion

        #region Exit

        public void Exit()
        {
            if (_window != null)
            {
                _window.Close();
            }
        }

        #endregion

        #region Tekenen

        private void DoTeken(ToolWindowWPF window)
        {
            if (window != null)
            {
                window.Title = "Tool " + _tool.ToolName + ".";
                window.Show();

                // The sizes are read after Show, once WPF has laid out the content. Until layout,
                // ActualWidth and ActualHeight are zero.
                double canWidth = ((Panel)window.Content).ActualWidth;
                double canHeight = ((Panel)window.Content).ActualHeight;


                var content = window.Content as Grid;
                if (content != null)
                {
                    var mainCanvas = Lib.Controls.Create<Canvas>(content);
                    mainCanvas.Background = Brushes.Black;

                    // The label is placed relative to the content size. The font size is a fifth
                    // of the content height; for example, 120 high gives 24.
                    var waitingDesc = Lib.Controls.TekenLabel(mainCanvas, canWidth * 0.8, canHeight * 0.3, canWidth * 0.5, canHeight * 0.5, _tool.WaitingDesc);
                    waitingDesc.Foreground = Brushes.White;
                    waitingDesc.FontSize = (int)(canHeight * 0.2);
                    waitingDesc.TextAlignment = TextAlignment.Center;
                }

                window.Closing += Window_Closing;
            }
        }

        /// <summary>
        /// While the tool is busy, the close is refused and cancellation is requested. A later
        /// close goes through once IsBusy is false.
        /// </summary>
        void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.IsBusy)
            {
                _tool.CancelWork();
                e.Cancel = true;
            }
        }


        #endregion

        #region IWerkLog

        /// <summary>
        /// Left empty; this window shows no log lines.
        /// </summary>
        public void AddLogRegel(string regel)
        {
        }

        #endregion

        #region IOnwijsUpdateScherm

        public void VulCounterLijst(string values)
        {
        }

        public void VulLogTekst(string oms)
        {
        }

        public void VulUpdateTekst(string oms)
        {
        }

        #endregion

        #region IOnwijsPackageDatasource

        public void VulPackageInfo(System.Collections.Generic.IEnumerable<PackageInfo> packages, string installedUpdates, bool containsOnlineInfo)
        {
        }

        #endregion

        #region IDebugWindowMain

        public void VulDownloadProgress(double value)
        {
        }

        #endregion
    }
}
