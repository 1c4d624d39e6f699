/*
 * Counts seconds of inactivity for a SurfaceWindow and closes the window after _deactTime ticks. A
 * counter of 0 means active. Surface interactive events reset it to 0, noninteractive and
 * unavailable events start it at 1, and each timer tick moves it up while it is above 0. For
 * example, with _deactTime 5 the count goes 1, 2, 3, 4, 5 and the window closes on the fourth tick
 * after it went inactive.
 */
using Microsoft.Surface;
using Microsoft.Surface.Presentation.Controls;
using System;

namespace Obraro
{
    public class TickReceiver
    {
        public SurfaceWindow _window;
        public int _deactCounter { get; set; }
        public int _deactTime { get; set; }

        public TickReceiver(SurfaceWindow window, int deactTime)
        {
            _deactCounter = 0;
            _deactTime = deactTime;
            _window = window;

            // The Surface events are attached only once the window has loaded and are detached
            // when it closes.
            _window.Loaded += _window_Loaded;
            _window.Closed += _window_Closed;
        }

        private void _window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // listen to the Surface events while the window is there
            ApplicationServices.WindowInteractive += OnWindowInteractive;
            ApplicationServices.WindowNoninteractive += OnWindowNoninteractive;
            ApplicationServices.WindowUnavailable += OnWindowUnavailable;
        }
        private void _window_Closed(object sender, EventArgs e)
        {
            //remove the Surface events, because they keep looking for storyboards...
            ApplicationServices.WindowInteractive -= OnWindowInteractive;
            ApplicationServices.WindowNoninteractive -= OnWindowNoninteractive;
            ApplicationServices.WindowUnavailable -= OnWindowUnavailable;

            _window = null;
        }

        void OnWindowInteractive(object sender, EventArgs e)
        {
            _deactCounter = 0;
        }

        void OnWindowNoninteractive(object sender, EventArgs e)
        {
            // Starts the count only if it is not already running, so a repeated event does not
            // restart the countdown.
            if (_deactCounter <= 0)
            {
                _deactCounter = 1;
            }
        }

        void OnWindowUnavailable(object sender, EventArgs e)
        {
            if (_deactCounter <= 0)
            {
                _deactCounter = 1;
            }

        }

        /// <summary>
        /// Called by CloseAppManager's one-second timer. It does nothing while the counter is 0.
        /// </summary>
        public void time_Tick(object sender, EventArgs e)
        {
            if (_deactCounter > 0)
            {
                _deactCounter++;
                if (_deactCounter >= _deactTime)
                {
                    _window.Close();
                }
            }
        }
    }
}
