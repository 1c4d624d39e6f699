/*
 * Opens the scenario wizard window at a size scaled from 700, centered on screen. It builds its
 * ScenaWizMain in the constructor, lets it draw once the window has loaded, and hands it to
 * Wisser.RuimOp on close, keeping whatever RuimOp returns.
 */
using System;
using System.Windows;

namespace Obraro
{
    /// <summary>
    /// Interaction logic for ScenaWizWindow.xaml
    /// </summary>
    public partial class ScenaWizWindow : Window
    {
        private ScenaWizMain _main;

        public ScenaWizWindow()
        {
            InitializeComponent();
            this.Width = ScaleHelper.CorrectSize(700);
            // The height always follows the width at a 0.7 ratio. Example: a scaled width of 700
            // gives a height of 490.
            this.Height = 0.7 * this.Width;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            ResizeMode = System.Windows.ResizeMode.CanResize;
            _main = new ScenaWizMain(this);
            this.Loaded += UpdateWindowWPF_Loaded;
            Closed += ToolWindowWPF_Closed;
        }

        private void UpdateWindowWPF_Loaded(object sender, RoutedEventArgs e)
        {
            // Drawing waits for Loaded rather than running in the constructor, so the main object
            // draws into a window that has finished loading.
            _main.Teken();
        }

        private void ToolWindowWPF_Closed(object sender, EventArgs e)
        {
            _main = Obraro.Wisser.RuimOp<ScenaWizMain>(_main);
        }
    }
}
