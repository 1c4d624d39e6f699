using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;


 namespace ZentaTra
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : SurfaceWindow 
    {
        public MainWindow()
        {
            InitializeComponent();
            AddWindowAvailabilityHandlers();
            // Set before MainControl is created, so code running during its construction can
            // already reach the window.
            ZentaTraToolbox.mWindow = this;
            

            Content = new MainControl();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // ApplicationServices events are static. Leaving the handlers attached would keep this
            // closed window reachable and still receiving calls.
            RemoveWindowAvailabilityHandlers();
        }

        /// <summary>
        /// Add handlers for window availability events
        /// </summary>
        private void AddWindowAvailabilityHandlers()
        {
            // Subscribe to surface window availability events
            ApplicationServices.WindowInteractive += OnWindowInteractive;
            ApplicationServices.WindowNoninteractive += OnWindowNoninteractive;
            ApplicationServices.WindowUnavailable += OnWindowUnavailable;
            ApplicationServices.InactivityTimeoutOccurring += OnInactivityTimeoutOccurring;
        }

        /// <summary>
        /// Remove handlers for window availability events
        /// </summary>
        private void RemoveWindowAvailabilityHandlers()
        {
            // Unsubscribe from surface window availability events
            ApplicationServices.WindowInteractive -= OnWindowInteractive;
            ApplicationServices.WindowNoninteractive -= OnWindowNoninteractive;
            ApplicationServices.WindowUnavailable -= OnWindowUnavailable;
            ApplicationServices.InactivityTimeoutOccurring -= OnInactivityTimeoutOccurring;
        }

        /// <summary>
        /// Cancelling keeps the Surface shell from ending the application after user inactivity.
        /// </summary>
        private void OnInactivityTimeoutOccurring(object sender, CancelEventArgs e)
        {
            e.Cancel = true;

        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// This is called when the SurfaceWindow changes
        /// availability to InteractiveWindowAvailability.Full.
        /// </summary>
        private void OnWindowInteractive(object sender, EventArgs e)
        {
            if (MainControl.BackTune != null)
                MainControl.BackTune.Play();
            // Becoming available again stops any deactivation countdown and resets the auto-open
            // count.
            MainControl.deactCounter = 0;
            MainControl.AutoOpenCounter = 0;
        }

        /// <summary>
        /// This is called when the SurfaceWindow changes
        /// availability to InteractiveWindowAvailability.Limited.
        /// </summary>
        private void OnWindowNoninteractive(object sender, EventArgs e)
        {
            if (MainControl.BackTune != null)
                MainControl.BackTune.Play();
            MainControl.deactCounter = 0;
            MainControl.AutoOpenCounter = 0;
        }
        
        /// <summary>
        /// This is called when the SurfaceWindow changes
        /// availability to WindowAvailability.Unavailable.
        /// </summary>
        private void OnWindowUnavailable(object sender, EventArgs e)
        {
            // pause Media
            MainControl.Pause_Media(false);
            if (MainControl.BackTune != null)
                MainControl.BackTune.Pause();
            // Starts the countdown only if it is not already running, so repeated unavailable
            // events do not restart it.
            if (MainControl.deactCounter <= 0)
            {
                MainControl.deactCounter = 1; // zet deactivatie in gang
            }
        }
    }
}
