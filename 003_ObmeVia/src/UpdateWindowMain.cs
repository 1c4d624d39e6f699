/*
 * Drives a full-screen black update screen with a title, subtitle, Ok/Cancel buttons, an
 * update-count line, a current-update line and a progress bar. Texts come from a key-to-text
 * dictionary seeded with Dutch defaults and overwritten from a language file on each Show. When
 * Teken runs as the start window, it creates an UpdateManager that becomes the owned core. Create
 * instead attaches an existing core to a hidden, non-start window. Progress arrives through
 * VulUpdateTekst and VulDownloadProgress, which also have static wrappers that ignore a null
 * window object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObmeVia
{
   public class UpdateWindowMain : IWisbaar, IUserWindowMain
   {
      private UpdateWindowWPF _window;
      private Button          _btnOk;
      private Button          _btnCancel;

      private TextBlock _lblTitle;
      private TextBlock _lblSubTitle;
      private TextBlock _lblUpdate;
      private TextBlock _lblUpdateCount;
      private ProgressBar _pbTotaal;
      private IUpdateCore _core;

      /// <summary>
      /// Token in the UpdateCount text that is replaced by the current UpdatesToGo value.
      /// </summary>
      public const string cPlaceHolderCount = "_{count}_";

      public const string lgTitle = "Title";
      public const string lgSubTitle = "SubTitle";
      public const string lgRestart = "Restart";
      public const string lgOk          = "Ok";
      public const string lgCancel      = "Cancel";
      public const string lgUpdateCount = "UpdateCount";

      /// <summary>
      /// Keys are fixed by DefaultsToLookup in the constructor; FillLanguageLookUp only replaces
      /// their values.
      /// </summary>
      private Dictionary< string, string > _langLookUp = new Dictionary< string, string >();

      //--------------------------------------------------------------------------------------------
      #region static Main callers

      public static void VulUpdateTekst( UpdateWindowMain main, int updateCount, string updateOms )
      {
         if (main != null)
         {
            main.VulUpdateTekst( updateCount, updateOms );
         }
      }

      public static void VulDownloadProgress( UpdateWindowMain main, double value )
      {
         if (main != null)
         {
            main.VulDownloadProgress( value );
         }
      }
      #endregion
      //--------------------------------------------------------------------------------------------

      public UpdateWindowMain( UpdateWindowWPF w, IUpdateCore core = null )
      {
         _window = w;
         _window.Width = ScaleHelper.SchermBreedte;
         _window.Height = ScaleHelper.SchermHoogte;
         // -1 means no count is known, and RefresLabelUpdatesToGo then shows an empty count line.
         UpdatesToGo = -1;

         DefaultsToLookup( _langLookUp );

         w.AllowsTransparency = true;
         // Starts fully transparent; HideWindow sets opacity to 1 while the window is hidden, so a
         // later Show displays it.
         w.Opacity = 0;
         w.ResizeMode = ResizeMode.NoResize;
         w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
         w.WindowStyle = WindowStyle.None;
         w.WindowState = WindowState.Maximized;
         w.ShowInTaskbar = false;
      }

      public void Vernietig()
      {
         // Only the start window created its core in Teken, so only that one cleans it up. A core
         // given through Create is just released.
         if (_window != null && _window.IsStartWindow)
         {
             _core = Wisser.RuimOp(_core);
         }
         else
         {
            _core = null;
         }
         _window = null;
      }

      public UpdateWindowWPF Wndw { get { return _window; } }

      public void Teken( Grid container, string serviceTag, string configLocation, bool isStartWindow )
      {
         Canvas canvas = Lib.Controls.Create<Canvas>( container );
         canvas.Background = Brushes.Black;
         double w = ((Panel)_window.Content).ActualWidth;
         double h = ((Panel)_window.Content).ActualHeight;
         // Controls are laid out against the full screen size.
         this.TekenControls( canvas, ScaleHelper.SchermBreedte, ScaleHelper.SchermHoogte );
         if (isStartWindow)
         {
             MonitorStartInfo startInfo = MonitorStartInfo.Create( configLocation, serviceTag );
             // The manager receives this object as its display, and it is kept as the core so
             // Vernietig can clean it up.
             UpdateManager mgr       = new UpdateManager( this, startInfo );
            mgr.StartUpdating();
            this._core = mgr;
         }
      }

      public void HideWindow()
      {
         if (_window != null)
         {
            _window.Visibility = Visibility.Hidden;
            _window.Opacity = 1;
            this.ResetToEmpty();
         }
      }

      public void Show( bool value, XmlLanguageFile languageFile, Window debugWnd = null )
      {
         // The language texts are applied on every call, including when hiding.
         this.FillLanguageLookUp( languageFile );

         if (value)
         {
            // causes exceptions on exit :(
            try
            {
               if ( debugWnd != null)
               {
                  debugWnd.Owner = _window;
               }
            }
            catch
            {
            }

            _window.WindowState = WindowState.Maximized;
            _window.Visibility = Visibility.Visible;
            _window.Show();
         }
         else
         {
            if (debugWnd != null)
            {
               debugWnd.Owner = null;
            }

            // Hiding minimizes the window and clears the count, description and progress.
            _window.WindowState = WindowState.Minimized;
            this.ResetToEmpty();
         }
      }

      public void Close()
      {
         if (_window != null)
         {
            // Close is marshalled onto the window's dispatcher thread, so this can be called from
            // a worker thread. Invoke blocks until the close is done.
            _window.Dispatcher.Invoke( new System.Action( _window.Close ) );
         }
      }

      public void DoExit()
      {
         if (_window != null)
         {
            _window.Dispatcher.Invoke( new System.Action( _window.Close ) );
         }
      }

      public static UpdateWindowMain Create( IUpdateCore core )
      {
         UpdateWindowMain result = null;
         if (core != null)
         {
            // Built as a non-start window, so its Teken creates no manager of its own; the
            // window's Main becomes the result.
            UpdateWindowWPF wnd = new UpdateWindowWPF ( core.ServiceTag, core.MonitorConfigPad, isStartWindow:false );
            result = wnd.Main;     
            result._core = core;
            // Starts hidden and empty until Show(true, ...) is called.
            result.HideWindow();
         }
         return result;
      }

      /// <summary>
      /// Dictionary.Add throws on a duplicate key, so this expects an empty dictionary.
      /// </summary>
      public static void DefaultsToLookup( Dictionary< string, string > lookUp )
      {
         lookUp.Add( lgTitle, "De software wordt bijgewerkt naar de nieuwste versie." );
         lookUp.Add( lgSubTitle, "Zet de computer niet uit." );
         lookUp.Add( lgRestart, "De tafel wordt nu herstart." );
         // Ok and Cancel default to their own key names as text.
         lookUp.Add( lgOk, lgOk );
         lookUp.Add( lgCancel, lgCancel );
         lookUp.Add( lgUpdateCount, "Nog _{count}_ updates te installeren" );
      }

      private void FillLanguageLookUp( XmlLanguageFile languageFile )
      {
         if (languageFile != null)
         {
            // Keys are copied first, so the loop does not enumerate the collection it writes to.
            var keys = _langLookUp.Keys.ToArray();
            foreach( string key in keys )
            {
              // Every key takes whatever GetText returns, including for keys the file may not
              // contain.
              string s = languageFile.GetText( key );
              _langLookUp[key] = s;          
            }
         }
         // The screen is refreshed even without a language file, so the default texts are shown.
         this.RefreshScreen();
      }

      private void RefreshScreen()
      {
         SetLabel( _lblTitle, LookUpTekst( lgTitle ) );
         SetLabel( _lblSubTitle, LookUpTekst( lgSubTitle ) );
         SetButtonLabel( _btnOk, LookUpTekst( lgOk ) );
         SetButtonLabel( _btnCancel, LookUpTekst( lgCancel ) );
         this.RefresLabelUpdatesToGo();
      }

      private void RefresLabelUpdatesToGo()
      {
         if (_lblUpdateCount != null)
         {
            string s = LookUpTekst( lgUpdateCount );
            // Example: with UpdatesToGo 3 the default reads "Nog 3 updates te installeren"; with
            // -1 the line is emptied.
            s = s.Replace( cPlaceHolderCount, this.UpdatesToGo.ToString() );
            s = ( UpdatesToGo >= 0 ) ? s : string.Empty;
            _lblUpdateCount.Text = s;            
         }
      }

      private void SetLabel(TextBlock lbl, string value )
      {
         if (lbl != null)
         {
            lbl.Text = value;
         }
      }

      private void SetButtonLabel( Button btn, string value )
      {
         if (btn != null)
         {
            // Only a button whose content is a TextBlock gets the new text.
            TextBlock lblBtn = btn.Content as TextBlock;
            if (lblBtn != null)
            {
               lblBtn.Text = value;
            }
         }
      }

      /// <summary>
      /// An unknown key gives an empty string instead of throwing.
      /// </summary>
      private string LookUpTekst( string labelKey )
      {
         string result = string.Empty;
         if (_langLookUp.ContainsKey( labelKey ))
         {
            result = _langLookUp[labelKey];
         }
         return result;
      }

      private void TekenControls( Canvas c, double w, double h )
      {
         _lblTitle = Lib.Controls.TekenLabel( c, w, 0.07 * h, 0.5 * w, 0.15 * h, LookUpTekst( lgTitle ) );
         _lblTitle.FontSize = 0.05 * h;
         _lblTitle.VerticalAlignment = VerticalAlignment.Center;
         _lblTitle.TextAlignment = TextAlignment.Center;
         _lblTitle.Foreground = Brushes.White;

         _lblSubTitle = Lib.Controls.TekenLabel( c, w, 0.06 * h, 0.5 * w, 0.25 * h, LookUpTekst(lgSubTitle) );
         _lblSubTitle.FontSize = 0.04 * h;
         _lblSubTitle.VerticalAlignment = VerticalAlignment.Center;
         _lblSubTitle.TextAlignment = TextAlignment.Center;
         _lblSubTitle.Foreground = Brushes.White;

         // Buttons are 12 percent of screen width and 30 percent of that high. For a width of 1920
         // that is 230.4 by 69.12, with a font of about 41.5.
         double bw = 0.12 * w;
         double bh = 0.30 * bw;

         // The x arguments sit 0.6 button widths either side of the screen middle.
         _btnOk = Lib.Controls.TekenButton( c, bw, bh, 0.5 * w - 0.6 * bw, 0.55 * h, LookUpTekst( lgOk ) );
         _btnOk.FontSize = 0.6 * bh;

         _btnCancel = Lib.Controls.TekenButton( c, bw, bh, 0.5 * w + 0.6 * bw, 0.55 * h, LookUpTekst( lgCancel ) );
         _btnCancel.FontSize = 0.6 * bh;

         _lblUpdateCount = Lib.Controls.TekenLabel( c, 0.8 * w, 0.04 * h, 0.5 * w, 0.65 * h, "" );
         _lblUpdateCount.FontSize = 0.032 * h;
         _lblUpdateCount.TextAlignment = TextAlignment.Left;
         _lblUpdateCount.Foreground = Brushes.White;

         _lblUpdate = Lib.Controls.TekenLabel( c, 0.8 * w, 0.04 * h, 0.5 * w, 0.72 * h, "" );
         _lblUpdate.FontSize = 0.020 * h;
         _lblUpdate.TextAlignment = TextAlignment.Left;
         _lblUpdate.Foreground = Brushes.White;

         _pbTotaal = new ProgressBar();
         _pbTotaal.Width = 0.8 * w;
         _pbTotaal.Height = 0.07 * h;
         Lib.Controls.SetCenter( _pbTotaal, new Point( 0.5 * w, 0.8 * h ) );
         _pbTotaal.Value = 0;
         c.Children.Add( _pbTotaal );
         // The buttons start hidden; VulToonKeuze(true) shows them.
         this.VulToonKeuze( false );
      }

      public int UpdatesToGo { get; private set; }

      public void VulDownloadProgress( double value )
      {
         if (_pbTotaal != null)
         {
            _pbTotaal.Value = value;
         }
      }

      public void ResetToEmpty()
      {
         this.VulUpdateTekst( -1, "" );
         this.VulDownloadProgress( 0 );
      }

      public void VulUpdateTekst( int updateCount, string updateOms )
      {
         // The count is stored before the refresh, so the label uses the new value.
         UpdatesToGo = updateCount;
         this.RefresLabelUpdatesToGo();
         if( _lblUpdate != null )
         {
            _lblUpdate.Text = updateOms;
         }
      }

      public void VulToonKeuze( bool value )
      {
         Lib.Controls.SetVisible( _btnOk, value );
         Lib.Controls.SetVisible( _btnCancel, value );
      }
   }
}
