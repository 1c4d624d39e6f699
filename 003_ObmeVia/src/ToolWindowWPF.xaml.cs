/*
 * WPF window that hosts a tool run. It sizes itself and creates the ToolWindowMain, which draws
 * the window and starts the tool once the window has loaded. On close it releases that object and
 * shuts the application down.
 */
using System;
using System.Windows;

namespace ObmeVia
{
    /// <summary>
    /// Interaction logic for ToolWindowWPF.xaml
    /// </summary>
    public partial class ToolWindowWPF : Window
    {
        private ToolWindowMain _main;

        //-----------------------------------------------------------------
        public ToolWindowWPF()
        {
            this.InitializeComponent();
            this.Width = ScaleHelper.CorrectSize(400.0);
            // Height is 30% of the scaled width; for example, a width of 400 gives 120.
            this.Height = 0.3 * this.Width;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.ResizeMode = ResizeMode.NoResize;

            _main = new ToolWindowMain(this);
            this.Loaded += UpdateWindowWPF_Loaded;
            this.Closed += ToolWindowWPF_Closed;
        }

        //-----------------------------------------------------------------
        void UpdateWindowWPF_Loaded(object sender, RoutedEventArgs e)
        {
            _main.Teken();
        }

        //-----------------------------------------------------------------
        void ToolWindowWPF_Closed(object sender, EventArgs e)
        {
            _main = Wisser.RuimOp(_main);

            // Closing this window ends the whole program.
            Utils.Shutdown();
        }
    }
}
