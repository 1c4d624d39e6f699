/*
 * Wires a shared one-second DispatcherTimer to a TickReceiver so that a SurfaceWindow closes after
 * it has stayed inactive for a set number of ticks. AppStarter only inherits its base.
 */
using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Threading;

namespace Obraro
{
    public class AppStarter : AppStarterBase
    {
    }

    // Verbeterslag voor sluiten applicatie
    public static class CloseAppManager
    {
        /// <summary>
        /// A single timer shared by every Init call. Each call adds one more Tick handler to it.
        /// </summary>
        static DispatcherTimer _timer = new DispatcherTimer();
        static TickReceiver TR = null;

        public static void Init(SurfaceWindow w, int deactTime)
        {
            TR = new TickReceiver(w, deactTime);
            _timer.Tick += new EventHandler(TR.time_Tick);
            // Because the interval is one second, deactTime is in effect a count of seconds.
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Start();
        }
    }
}
