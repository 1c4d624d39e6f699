/*
 * Shows a small centered notice window saying the monitor is closing, and asks the update core to
 * exit when that window closes. Teken builds the content only while the window is not visible.
 * Vernietig closes the window and drops the core reference, so any later Closing event no longer
 * reaches the core.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObmeVia
{

   public class ExitWindowMain : IWisbaar
   {
      private IUpdateCore _core;
      private ExitWindowWPF _window;

      public ExitWindowMain(IUpdateCore core)
      { 
         _core = core;
         _window = new ExitWindowWPF();
      }

      #region IWisbaar
      public void Teken()
      {
         if (_window != null && !_window.IsVisible)
         {
            this.DoTeken( _window );
         }
      }

      public void Vernietig()
      {        
         // Wisser.Close's result replaces the field. If it still hands back a window, a direct
         // Close is tried with any error swallowed.
         _window = Wisser.Close<ExitWindowWPF>(_window);
         if (_window != null)
         {
            try
            {
               _window.Close();
            }
            catch { }
            _window = null;
         }
         // With the core cleared, Window_Closing skips Exit.
         _core = null;
      }

      #endregion

      private void DoTeken( ExitWindowWPF window )
      {
         if (window != null && !window.IsVisible)
         {
            window.Title = "Closing monitor ... ";
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ResizeMode = ResizeMode.NoResize;
            window.Width = ScaleHelper.CorrectSize( 400 );
            // Height is 30 percent of the scaled width, e.g. a width of 400 gives 120.
            window.Height = 0.3 * window.Width;
            window.Show();
            window.WindowState = WindowState.Normal;
            // Sizes are read after Show, since WPF fills ActualWidth and ActualHeight only once
            // layout has run.
            double w = ((Panel)window.Content).ActualWidth;
            double h = ((Panel)window.Content).ActualHeight;
            Grid content = window.Content as Grid;
            if (content != null)
            {
               Canvas c = Lib.Controls.Create<Canvas>( content );
               c.Background = Brushes.Black;
               TextBlock lbl = Lib.Controls.TekenLabel( c, 0.8 * w, 0.3 * h, 0.5 * w, 0.5 * h, "Monitor is closing, please wait." );
               lbl.Foreground = Brushes.White;
               // Font size is 20 percent of the content height, truncated to a whole number.
               lbl.FontSize = (int)(0.2 * h);
               lbl.TextAlignment = TextAlignment.Center;
            }
            window.Closing += Window_Closing;
         }
      }

      private void Window_Closing(object sender, CancelEventArgs e)
      {
         if (_core != null)
         {
            _core.Exit();
         }
      }

    }

}
