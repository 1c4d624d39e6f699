using System.Windows;

namespace ObmeVia {
    /// <summary>
    /// Interaktielogica voor DebugWindowWPF.xaml
    /// </summary>
    /// 
    public partial class DebugWindowWPF : Window {
        #region constructor

        /// <summary>
        /// Initialiseer een nieuwe instantie van DebugWindowWPF.
        /// </summary>
        public DebugWindowWPF() {
            // Builds the empty grid from the XAML. No other setup happens here.
            this.InitializeComponent();
        }
        #endregion
    }
}
