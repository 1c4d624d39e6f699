/*
 * Hosts a WPF window whose drawing and state live in an UpdateWindowMain created in each
 * constructor. Construction stores the service tag, config location and start-window flag, then
 * hooks window events. On Loaded, the window's root content and those three values go to
 * UpdateWindowMain.Teken. On Closed, the helper is released and Utils.Shutdown is called.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;

namespace ObmeVia {
    /// <summary>
    /// Venster voor tonen algemene info (updateberichten, knoppen en ga-weg-buttons).
    /// </summary>
    public partial class UpdateWindowWPF : Window {
        #region properties
        public string ServiceTag { get; private set; }
        public string ConfigLocation { get; private set; }
        public bool IsStartWindow { get; private set; }
        #endregion

        #region members
        private UpdateWindowMain _main;
        #endregion

        #region constructor

        /// <summary>
        /// The parameterless form uses empty strings and start-window mode, and hooks only Loaded
        /// and Closed.
        /// </summary>
        public UpdateWindowWPF() {
            this.InitializeComponent();
            this.ServiceTag = "";
            this.ConfigLocation = "";
            this.IsStartWindow = true;
            this._main = new UpdateWindowMain(this);

            this.Loaded += UpdateWindowWPF_Loaded;
            this.Closed += UpdateWindowWPF_Closed;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceTag">ServiceTag van deze laptop.</param>
        /// <param name="configLocation">Locatie van waaruit de MonitorConfig wordt gelezen.</param>
        public UpdateWindowWPF(string serviceTag, string configLocation, bool isStartWindow = true) {
            this.InitializeComponent();
            this.ServiceTag = serviceTag;
            this.ConfigLocation = configLocation;
            this.IsStartWindow = isStartWindow;
            this._main = new UpdateWindowMain(this);

            this.Loaded += UpdateWindowWPF_Loaded;
            this.Closed += UpdateWindowWPF_Closed;
            this.Closing += UpdateWindowWPF_Closing;
            this.Unloaded += UpdateWindowWPF_Unloaded;
        }

        #endregion

        #region events / ga-weg-methodes

        public UpdateWindowMain Main {
            get { return _main; }
        }

        private void UpdateWindowWPF_Unloaded(object sender, RoutedEventArgs e) {
        }

        private void UpdateWindowWPF_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        private void UpdateWindowWPF_Closed(object sender, EventArgs e) {
            // The helper is released before Utils.Shutdown runs; the field takes whatever RuimOp
            // returns, so Main reflects that value afterwards.
            _main = Wisser.RuimOp(_main);
            Utils.Shutdown();
        }

        private void UpdateWindowWPF_Loaded(object sender, RoutedEventArgs e) {
            // Content is cast with as, so a root element that is not a Grid reaches Teken as null.
            _main.Teken(this.Content as Grid, this.ServiceTag, this.ConfigLocation, this.IsStartWindow);
        }
        #endregion
    }
}
