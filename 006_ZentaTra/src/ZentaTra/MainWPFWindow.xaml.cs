/*
 * The main window, which registers itself in ZentaTraToolbox.mWindow, shows a new MainControl as
 * its content, and ends the whole process when it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface;
using System.Diagnostics;
using System.Windows.Input;

namespace ZentaTra
{
    /// <summary>
    /// Interaction logic for MainWPFWindow.xaml
    /// </summary>
    public partial class MainWPFWindow : Window
    {
        private bool ForcedShutdown = false;

        public MainWPFWindow()
        {
            InitializeComponent();
            ZentaTraToolbox.mWindow = this;

            this.Content = new MainControl();
            KeyDown += MainWPFWindow_KeyDown;
        }

        /// <summary>
        /// Alt+F4 arrives as Key.System with the real key in SystemKey; here it is only recorded in
        /// ForcedShutdown.
        /// </summary>
        private void MainWPFWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                ForcedShutdown = true;
            }
        }


        /// <summary>
        /// Closing this window ends the entire process, so no other window or background thread
        /// outlives it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Process proc = Process.GetCurrentProcess();
            proc.Kill();
            Environment.Exit(0);
        }
    }
}
