/*
 * Sets up process-level and window behaviour for the application. HandleErrorsSilent makes an
 * unhandled exception kill the process, but only when the app is not started from VS. InitWindow
 * makes a window borderless, maximized and non-resizable. It takes topmost, mouse, title and
 * render mode from StartupPars, and it wires touch input, plus mouse input when enabled, to
 * Kernel.ResetActivityTellers. MainWindowHasTitle and Title are set only in StartupPars.Init, so a
 * window set up before that call gets no title bar. AddShutDownToGrid turns any touch on a grid
 * into an application shutdown. PlatForm is read once by StartupPars' static constructor.
 */
namespace Obraro
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using TortaRio;

    public static class StartUp
    {
        #region handlers

        /// <summary>
        /// Under VS no handler is attached, so unhandled exceptions reach the debugger as usual;
        /// otherwise they end the process without any report.
        /// </summary>
        public static void HandleErrorsSilent()
        {
            if (!Lib.IsStartedFromVS)
            {
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            }
        }

        /// <summary>
        /// Kills the current process instead of letting the runtime's crash handling run. Any
        /// exception from the kill itself is swallowed, so this handler never throws.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Process p = Process.GetCurrentProcess();
                p.Kill();
            }
            #pragma warning disable S2486
            catch
            {
                // moet voor test mode niet crashen.
            }
            #pragma warning restore S2486
        }
        #endregion handlers

        #region WindowInit

        #region window type

        /// <summary>
        /// Fixed at false, so enumScreenType.Default in StartupPars.InitMainWindow gives a plain
        /// WPF main window.
        /// </summary>
        public static bool IsSurfaceWindowMode
        {
            get
            {
                return false;
            }
        }
        #endregion window type

        public static void InitWindow(Window w)
        {
            w.WindowStyle = System.Windows.WindowStyle.None;
            w.WindowState = WindowState.Maximized;
            w.ResizeMode = ResizeMode.NoResize;
            w.Topmost = StartupPars.MainWindowIsTopMost;

            #pragma warning disable S3267
            // Mouse presses count as activity only when mouse input is enabled; touch always
            // counts.
            if (StartupPars.IsMouseEnabled)
            {
                w.PreviewMouseDown += new MouseButtonEventHandler(ResetActivityCounter);
                w.PreviewMouseUp += new MouseButtonEventHandler(ResetActivityCounter);
            }
            #pragma warning restore S3267

            w.PreviewTouchDown += new EventHandler<TouchEventArgs>(ResetActivityCounter);
            w.TouchLeave += new EventHandler<TouchEventArgs>(ResetActivityCounter);

            // Only windows that are not Surface windows have stylus touch behaviour removed and
            // may get a title bar.
            if (w is SurfaceWindow)
            {
                CloseAppManager.Init((SurfaceWindow)w, 5);
            }
            else
            {
                Lib.RemoveStylusTouchBehaviour(w);

                if (StartupPars.MainWindowHasTitle)
                {
                    w.Title = StartupPars.Title;
                    // A visible title needs a bordered style, so this overrides the None set at
                    // the top of the method.
                    w.WindowStyle = WindowStyle.SingleBorderWindow;
                }
            }

            if (!StartupPars.IsDefaultRenderMode)
            {
                // RenderOptions.ProcessRenderMode applies to the whole process, so this affects
                // every window and not only w.
                RenderOptions.ProcessRenderMode = StartupPars.RenderModeSetting;
            }

            w.AllowsTransparency = false;
        }

        /// <summary>
        /// There are two overloads so that the same reset can be attached to both touch and mouse
        /// button events.
        /// </summary>
        private static void ResetActivityCounter(object sender, TouchEventArgs e)
        {
            Kernel.ResetActivityTellers();
        }

        private static void ResetActivityCounter(object sender, MouseButtonEventArgs e)
        {
            Kernel.ResetActivityTellers();
        }
        #endregion WindowInit

        public static void AddShutDownToGrid(Grid g)
        {
            g.PreviewTouchDown += new EventHandler<TouchEventArgs>(g_PreviewTouchDown);
        }

        /// <summary>
        /// Preview events tunnel from the root down, so a touch on any child of the grid also lands
        /// here and shuts down the app.
        /// </summary>
        private static void g_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            Application.Current.Shutdown();
        }

        #region kernel data
        #pragma warning disable S2223
        /// <summary>
        /// StartupPars copies this value into Platform and Qualifier in its static constructor, so
        /// a change made after StartupPars is first used has no effect there.
        /// </summary>
        public static enumPlatformType PlatForm = enumPlatformType.Sur40;
        #pragma warning restore S2223

        #endregion kernel data
    }
}
