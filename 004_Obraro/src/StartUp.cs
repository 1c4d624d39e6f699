/*
 * Sets up the application's main window and process-level behaviour on startup. The window is made
 * borderless and maximised, and its topmost, mouse and title choices are read from StartupPars, so
 * StartupPars.Init should run before InitWindow. Touch and, when enabled, mouse presses reset the
 * Kernel activity counters. A SurfaceWindow is handed to CloseAppManager, while a plain WPF window
 * loses its stylus touch behaviour. Outside Visual Studio, an unhandled exception kills the
 * process instead of showing the runtime's error handling.
 */
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obraro
{
  public static class StartUp
  {
    /// <summary>
    /// Fixed target platform; StartupPars' static constructor reads it to choose its config file
    /// qualifier.
    /// </summary>
    public static enumPlatformType PlatForm = enumPlatformType.Sur40;

    public static void HandleErrorsSilent()
    {
      // Under Visual Studio the handler is not attached, so the debugger still sees unhandled
      // exceptions.
      if (Lib.IsStartedFromVS)
        return;
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(StartUp.CurrentDomain_UnhandledException);
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      try
      {
        // Killing the process ends it at once, with no error dialog; any failure while doing so is
        // ignored.
        Process currentProcess = Process.GetCurrentProcess();
        currentProcess.Kill();
      }
      catch
      {
      }
    }

    public static bool IsSurfaceWindowMode
    {
      get
      {
        return SurfaceEnvironment.IsSurfaceEnvironmentAvailable;
      }
    }

    public static void InitWindow(Window w)
    {
      w.WindowStyle = WindowStyle.None;
      w.WindowState = WindowState.Maximized;
      w.ResizeMode = ResizeMode.NoResize;
      w.Topmost = StartupPars.MainWindowIsTopMost;
      if (StartupPars.IsMouseEnabled)
      {
        w.PreviewMouseDown += new MouseButtonEventHandler(StartUp.ResetActivityCounter);
        w.PreviewMouseUp += new MouseButtonEventHandler(StartUp.ResetActivityCounter);
      }
      w.PreviewTouchDown += new EventHandler<TouchEventArgs>(StartUp.ResetActivityCounter);
      w.TouchLeave += new EventHandler<TouchEventArgs>(StartUp.ResetActivityCounter);
      // Only a plain WPF window can get a title bar: this branch switches the style back from None
      // to SingleBorderWindow.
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
          w.WindowStyle = WindowStyle.SingleBorderWindow;
        }
      }
      w.AllowsTransparency = false;
    }

    private static void ResetActivityCounter(object sender, TouchEventArgs e)
    {
      Kernel.ResetActivityTellers();
    }

    private static void ResetActivityCounter(object sender, MouseButtonEventArgs e)
    {
      Kernel.ResetActivityTellers();
    }

    public static void AddShutDownToGrid(Grid g)
    {
      // Preview fires before any child control handles the touch, so a touch anywhere in the grid
      // ends the application.
      g.PreviewTouchDown += new EventHandler<TouchEventArgs>(StartUp.g_PreviewTouchDown);
    }

    private static void g_PreviewTouchDown(object sender, TouchEventArgs e)
    {
      Application.Current.Shutdown();
    }
  }
}
