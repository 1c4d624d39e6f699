/*
 * Turns a tag placed on a SoundControlWrapper into a rotary volume knob. A touch down with tag
 * value 255 shows the ring at the tag and records the offset between the tag's orientation and the
 * current master volume. Moving that tag turns its orientation into a new volume scalar and lights
 * the tick lines, and lifting it hides the ring. A tag with value 254 shows a shutdown button
 * while it lies on the surface. After the first 255 touch down, a per-frame rendering handler
 * spins the "Volume:NNN%" letters around the ring and writes the live percentage into them.
 */
using CoreAudioApi;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoundControls
{
    public class SoundControlPresenter
    {
        private VolumeControls _vc;
        private SoundControlWrapper _sv;
        private SoundControlData _sd;
        private SurfaceButton btnShutDown;


        public SoundControlPresenter(SoundControlWrapper sv)
        {
            _sv = sv;
            _vc = new VolumeControls();
            _sd = new SoundControlData();
            _sd.NumLines = 30;

            // Class handlers are registered per type, not per instance, so every presenter
            // receives touches from every SoundControlWrapper and each handler drops senders other
            // than its own wrapper. With both preview and bubbling events and handledEventsToo
            // set, one touch can reach a handler twice.
            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.PreviewTouchDownEvent, new EventHandler<TouchEventArgs>(_sv_TouchDown), true);
            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.PreviewTouchUpEvent, new EventHandler<TouchEventArgs>(_sv_TouchUp), true);
            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.PreviewTouchMoveEvent, new EventHandler<TouchEventArgs>(_sv_TouchChanged), true);

            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.TouchDownEvent, new EventHandler<TouchEventArgs>(_sv_TouchDown), true);
            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.TouchUpEvent, new EventHandler<TouchEventArgs>(_sv_TouchUp), true);
            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.TouchMoveEvent, new EventHandler<TouchEventArgs>(_sv_TouchChanged), true);
            EventManager.RegisterClassHandler(typeof(SoundControlWrapper), Canvas.TouchLeaveEvent, new EventHandler<TouchEventArgs>(_sv_TouchUp), true);

            // The ring canvas is turned 270 degrees about the point (Width, Height), which for the
            // 80 by 80 canvas is its lower right corner.
            _sd.RotateTransform = new RotateTransform(0);
            _sd.RotateTransform.CenterX = _vc.scLook.Width;
            _sd.RotateTransform.CenterY = _vc.scLook.Height;
            _vc.scLook.RenderTransform = _sd.RotateTransform;
            _sd.RotateTransform.Angle = 270;


            // Eleven one-character blocks; the last four ("000%") are the slots the rendering
            // handler overwrites with the live percentage. One full turn of the label takes 10000
            // ms.
            String texttodisplayst = "Volume:000%";
            _sd.AnimationTime = 10000;
            for (int i = 0; i < texttodisplayst.Length; i++)
            {
                char c = texttodisplayst[i];
                TextBlock tb = new TextBlock();
                tb.Text = c.ToString();
                tb.Foreground = Brushes.White;
                _sd.Text.Add(tb);
                if (tb.Text == "&") tb.Visibility = System.Windows.Visibility.Hidden;
                _vc.scLook.Children.Add(tb);
                // Letters sit on a circle of radius Width plus FontSize around the canvas center,
                // stepping 360/11/2, about 16.4 degrees, so the label spans half a circle.
                Canvas.SetLeft(tb, (Math.Cos((360.0 / texttodisplayst.Length / 2) * i* (Math.PI / 180)) * (_vc.scLook.Width  + tb.FontSize)) + _vc.scLook.Width/2 - tb.FontSize / 2);
                Canvas.SetTop(tb, (Math.Sin((360.0 / texttodisplayst.Length / 2) * i * (Math.PI / 180)) * (_vc.scLook.Height  + tb.FontSize)) + _vc.scLook.Height/2  -tb.FontSize / 2);
                // The angle here uses integer division, 360/11/2 = 16 degrees per index, and the
                // added 90 degrees stands each letter tangent to the circle.
                tb.RenderTransform = new System.Windows.Media.RotateTransform((360/ texttodisplayst.Length / 2)*i +90, tb.FontSize / 2, tb.FontSize / 2);
            }


            // Thirty ticks at 12-degree steps run radially from half the canvas width out to the
            // full width from the center. They start dim at 0.3, and VolumeLine.SetOpacity later
            // raises those below the volume to 0.7.
            for (int i = 0; i < _sd.NumLines; i++)
            {
                 VolumeLine l = new VolumeLine(i, _sd.NumLines);
                 l.Stroke = Brushes.White;
                 l.StrokeThickness = 5 * (_vc.scLook.Width / 60);
                 l.Opacity = 0.3;
                 l.X1 = (Math.Cos((360.0 / _sd.NumLines) * i * (Math.PI / 180)) * _vc.scLook.Width / 2) + _vc.scLook.Width/2;
                 l.Y1 = (Math.Sin((360.0 / _sd.NumLines) * i * (Math.PI / 180)) * _vc.scLook.Height / 2) + _vc.scLook.Height/2;
                 l.X2 = (Math.Cos((360.0 / _sd.NumLines) * i * (Math.PI / 180)) * _vc.scLook.Width) + _vc.scLook.Width/2;
                 l.Y2 = (Math.Sin((360.0 / _sd.NumLines) * i * (Math.PI / 180)) * _vc.scLook.Height) + _vc.scLook.Height/2;
                _sd.Lines.Add(l);
                _vc.scLook.Children.Add(l.Line);
            }

            _createShutDownButton();
        }

        /// <summary>
        /// The 240 by 240 button is hidden until a 254 tag touches down, and it fires on release.
        /// It is inserted only when the wrapper's content is exactly a Grid and not a subclass;
        /// otherwise it is created but never displayed.
        /// </summary>
        private void _createShutDownButton()
        {
            btnShutDown = new SurfaceButton();
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();


            Uri uri = new Uri(@"pack://application:,,,/Resources/shutdown.png", UriKind.Absolute);
            ImageSource tmp = new BitmapImage(uri);
            img.Source = tmp;

            btnShutDown.Content = img; ;
            btnShutDown.Width = 240;
            btnShutDown.Height = 240;
            btnShutDown.Background = Brushes.Transparent;
            btnShutDown.Visibility = System.Windows.Visibility.Hidden;
            btnShutDown.ClickMode = ClickMode.Release;
            btnShutDown.Click += btnShutDown_Click;

            if (_sv.Content.GetType() == typeof(Grid))
            {
                Grid grid = (Grid)_sv.Content;
                grid.Children.Add(btnShutDown);
            }
        }

        /// <summary>
        /// Runs the Windows shutdown command with /s and a zero-second delay, so releasing the
        /// button powers the machine off at once.
        /// </summary>
        void btnShutDown_Click(object sender, RoutedEventArgs e)
        {
            //http://msdn.microsoft.com/en-us/library/windows/desktop/aa376868(v=vs.85).aspx
            Process.Start("shutdown", "/s /t 0");
            
        }

        /// <summary>
        /// For a 255 tag, the ring follows the tag, and orientation plus DeltaOrientation becomes a
        /// volume angle. A step of less than 100 degrees from the last value is applied directly. A
        /// larger step is read as the tag crossing the 0/360 seam, and the volume is then held at
        /// whichever end is nearer.
        /// </summary>
        void _sv_TouchChanged(object sender, TouchEventArgs e)
        {
            if (!ReferenceEquals(sender, _sv)) return;
            if (e.TouchDevice.GetIsTagRecognized() == true)
            {

                Console.WriteLine(e.TouchDevice.GetTagData().Value);
                if (e.TouchDevice.GetTagData().Value == 255)
                {
                    Point pos = e.TouchDevice.GetPosition(_sv);
                    double raw = e.TouchDevice.GetOrientation(_sv);
                    // Example: volume 0.25 at touch down with raw orientation 30 gave an offset of
                    // 60; turning the tag to 66 gives 126, then 486 and 126 again after the
                    // modulo, so the volume becomes 0.35.
                    double val = e.TouchDevice.GetOrientation(_sv) + _sd.DeltaOrientation;
                    Canvas.SetLeft(_vc.scLook, pos.X - _vc.scLook.Width / 2);
                    Canvas.SetTop(_vc.scLook, pos.Y - _vc.scLook.Height - _vc.scLook.Height / 2);
                    // The offset lies between -360 and 360, so after adding 360 the value is not
                    // negative and the modulo below lands in 0 to 360.
                    val += 360;
                    // Compares in degrees: a last value of 0.97 (about 349) and a new angle of 5
                    // differ by 344, so this move is treated as a wrap.
                    if (Math.Abs(val % 360 - _sd.LastValue * 360) < 100)
                    {
                        float newVal;
                        try
                        {
                            if( _sd.SoundMixer != null)
                            {
                                _sd.SoundMixer.AudioEndpointVolume.MasterVolumeLevelScalar = newVal = (float)(( val % 360) / 360);
                                _sd.LastValue = newVal;
                                UpdateLines(_sd.LastValue);
                            }
                        }
                        catch (Exception exc)
                        {
                            Obraro.BugReporter.ReportBug(822, exc);
                        }
                    }else
                    {
                        float newVal;
                        try
                        {
                            if (_sd.SoundMixer != null)
                            {
                                // Rounding snaps the last value to 0 or 1 (0.97 becomes full
                                // volume), and the offset is recomputed so the tag's current
                                // orientation maps to that end. The knob then stays pinned until
                                // it is turned back within 100 degrees.
                                _sd.SoundMixer.AudioEndpointVolume.MasterVolumeLevelScalar = (float)Math.Round(_sd.LastValue);
                                _sd.LastValue = newVal = (float)Math.Round(_sd.LastValue);
                                UpdateLines(_sd.LastValue);
                                _sd.DeltaOrientation = _sd.SoundMixer.AudioEndpointVolume.MasterVolumeLevelScalar * 360 - e.TouchDevice.GetOrientation(_sv);
                            }
                        }
                        catch (Exception exc)
                        {
                            Obraro.BugReporter.ReportBug(822, exc);
                        }
                    }
                    e.Handled = true;
                }
                else
                {
                    // Touches by other tags are left for other handlers.
                    e.Handled = false;
                }
            }
        }

        /// <summary>
        /// Lifting a 254 tag hides the shutdown button. Lifting the 255 tag clears both
        /// orientations and hides the ring; the ring stays in the visual tree and the rendering
        /// handler stays attached, so the next touch down reuses them.
        /// </summary>
        void _sv_TouchUp(object sender, TouchEventArgs e)
        {
            if (!ReferenceEquals(sender, _sv)) return;
            if (e.TouchDevice.GetIsTagRecognized() == true)
            {
                if (e.TouchDevice.GetTagData().Value == 254)
                {
                    btnShutDown.Visibility = System.Windows.Visibility.Hidden;
                }
                if (e.TouchDevice.GetTagData().Value == 255)
                {
                    Point pos = e.TouchDevice.GetPosition(_sv);
                    double raw = e.TouchDevice.GetOrientation(_sv);
                    _sd.DeltaOrientation = 0;
                    _sd.StartOrientation = 0;
                    _vc.scLook.Visibility = System.Windows.Visibility.Hidden;

                    e.Handled = true;
                }
            }else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Tag 254 reveals the shutdown button. Tag 255 adds the VolumeControls to the wrapper's
        /// content if that content's exact type is Grid, Panel or Canvas and it is not there yet.
        /// It then shows the ring and seeds the offset so that orientation plus offset starts at
        /// the present volume angle.
        /// </summary>
        void _sv_TouchDown(object sender, TouchEventArgs e)
        {
            if (!ReferenceEquals(sender, _sv)) return;
            if (e.TouchDevice.GetIsTagRecognized() == true)
            {
                Console.WriteLine(e.TouchDevice.GetTagData().Value);
                if (e.TouchDevice.GetTagData().Value == 254)
                {
                    btnShutDown.Visibility = System.Windows.Visibility.Visible;
                }
                if (e.TouchDevice.GetTagData().Value == 255)
                {
                    if (_sv.Content.GetType() == typeof(Grid))
                    {
                        Grid grid = (Grid)_sv.Content;
                        if (grid.Children.Contains(_vc) == false)
                            grid.Children.Add (_vc);
                    }
                    if (_sv.Content.GetType() == typeof(Panel))
                    {
                        Panel grid = (Panel)_sv.Content;
                        if (grid.Children.Contains(_vc) == false)
                            grid.Children.Add(_vc);
                    }

                    if (_sv.Content.GetType() == typeof(Canvas))
                    {
                        Canvas grid = (Canvas)_sv.Content;
                        if (grid.Children.Contains(_vc) == false)
                            grid.Children.Add(_vc);
                    }
                    _vc.scLook.Visibility = System.Windows.Visibility.Visible;

                    // Detaching before attaching keeps a single rendering subscription however
                    // many touch downs arrive, including the repeated preview and bubbling calls.
                    CompositionTarget.Rendering -= CompositionTarget_Rendering;
                    CompositionTarget.Rendering += CompositionTarget_Rendering;

                   

                    Point pos = e.TouchDevice.GetPosition(_sv);
                    // Centers the ring horizontally on the tag and puts its top one and a half
                    // heights above it: a tag at (500, 400) places the 80-pixel ring at left 460,
                    // top 280.
                    Canvas.SetLeft(_vc.scLook, pos.X - _vc.scLook.Width / 2);
                    Canvas.SetTop(_vc.scLook, pos.Y - _vc.scLook.Height - _vc.scLook.Height / 2);

                    try
                    {
                        if (_sd.SoundMixer != null)
                        {
                            _sd.StartOrientation = _sd.SoundMixer.AudioEndpointVolume.MasterVolumeLevelScalar * 360;
                            // Example: volume 0.25 gives StartOrientation 90, and with the tag at
                            // 30 degrees the offset is 60.
                            _sd.DeltaOrientation = _sd.StartOrientation - e.TouchDevice.GetOrientation(_sv);
                        }
                        // Without a device, StartOrientation keeps its earlier value, which touch
                        // up resets to 0.
                        _sd.LastValue = _sd.StartOrientation / 360;
                        UpdateLines(_sd.LastValue);
                    }
                    catch (Exception exc)
                    {
                        Obraro.BugReporter.ReportBug(822, exc);
                    }

                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = false;
            }   
        }




        /// <summary>
        /// Runs on every frame while attached. Elapsed time is measured from the first frame seen,
        /// since LastTime is set once and never reset, and it turns the whole label once per
        /// AnimationTime.
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            RenderingEventArgs re = (RenderingEventArgs)e;

            if (_sd.SoundMixer == null)
                return;

            if (_sd.LastTime == null)
                _sd.LastTime = re.RenderingTime;

            TimeSpan state = re.RenderingTime - _sd.LastTime.Value;

            double aniPos = (((state.TotalMilliseconds) % _sd.AnimationTime) / _sd.AnimationTime);

            double letterCount = _sd.Text.Count;
            int ValAsInt = (int)Math.Round(_sd.SoundMixer.AudioEndpointVolume.MasterVolumeLevelScalar * 100);

            for (int i = 0; i < _sd.Text.Count; i++)
            {
                TextBlock _cur = _sd.Text[i];

                // On the last letter (index 10), slots 7 to 10 are rewritten by digit count: 100
                // gives "1","0","0","%"; 57 gives "5","7","%",""; 5 gives "5","%","","".
                if (i + 1 == _sd.Text.Count)
                {
                    if (ValAsInt.ToString().Length == 3)
                    {
                        _sd.Text[i - 3].Text = ValAsInt.ToString()[0].ToString();
                        _sd.Text[i - 2].Text = ValAsInt.ToString()[1].ToString();
                        _sd.Text[i - 1].Text = ValAsInt.ToString()[2].ToString();
                        _sd.Text[i].Text = "%";
                    }
                    if (ValAsInt.ToString().Length == 2)
                    {
                        _sd.Text[i - 3].Text = ValAsInt.ToString()[0].ToString();
                        _sd.Text[i - 2].Text = ValAsInt.ToString()[1].ToString();
                        _sd.Text[i - 1].Text = "%";
                        _sd.Text[i].Text = "";
                    }
                    if (ValAsInt.ToString().Length == 1)
                    {
                        _sd.Text[i - 3].Text = ValAsInt.ToString()[0].ToString();
                        _sd.Text[i - 2].Text = "%";
                        _sd.Text[i - 1].Text = "";
                        _sd.Text[i].Text = "";
                    }
                }

                // Each letter keeps its half-circle spacing of 2π/11/2 radians, and the whole set
                // advances by elapsed/AnimationTime turns; 2500 ms into a 10000 ms cycle adds a
                // quarter turn.
                Canvas.SetLeft(_cur, (_vc.scLook.Width + _cur.FontSize) * Math.Cos((i * Math.PI * 2 / letterCount / 2) + (state.TotalMilliseconds) * Math.PI * 2/ (_sd.AnimationTime)) + _vc.scLook.Width/2 - _cur.FontSize / 2);
                Canvas.SetTop(_cur, (_vc.scLook.Height + _cur.FontSize) * Math.Sin((i * Math.PI * 2 / letterCount / 2) + (state.TotalMilliseconds) *Math.PI * 2/ (_sd.AnimationTime)) + _vc.scLook.Height/2 - _cur.FontSize / 2);
               
                // The letter's own rotation follows the same angle plus 90 degrees, so it stays
                // tangent while it orbits.
                _cur.RenderTransform = new RotateTransform((360/ letterCount / 2 )* i + 90 + 360 * ((state.TotalMilliseconds/ _sd.AnimationTime) %1), _cur.FontSize / 2, _cur.FontSize / 2);
            }
        }

        /// <summary>
        /// Each line decides for itself whether the given 0-to-1 volume covers its index.
        /// </summary>
        private void UpdateLines(double orientatie)
        {
            foreach (VolumeLine l in _sd.Lines)
                l.SetOpacity(orientatie);
        }

        public bool AllowBlobs
        {
            get { return _sd.AllowBlobs; }
            set { _sd.AllowBlobs = value; }

        }
    }
}
