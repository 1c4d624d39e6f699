/*
 * A corner button that slides out a second button which shuts the application down. A tap or click
 * on the corner button shows the slide button and runs AnimateOut. When that finishes, a 3-second
 * timer starts, and on its tick AnimateIn slides both buttons back, hides the slide button and
 * stops the timer. Changing Size rescales both buttons to the screen height and plays AnimateOut
 * again with the control hidden until it completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Timers;
using System.Threading;

namespace Obraro
{
    /// <summary>
    /// Interaction logic for TwoButtonCornerButton.xaml
    /// </summary>
    public partial class TwoButtonCornerButton : UserControl
    {
        /// <summary>
        /// Elapsed fires on a thread-pool thread, which is why AnimateIn marshals its work onto the
        /// dispatcher.
        /// </summary>
        private System.Timers.Timer t;

        private int _size = 40;

        public TwoButtonCornerButton()
        {
            InitializeComponent();
            // The markup sets this control's alignment after the constructor, so the inner
            // button takes it once loaded.
            Loaded += (s, e) =>
            {
                Button.VerticalAlignment = this.VerticalAlignment;
                Button.HorizontalAlignment = this.HorizontalAlignment;
            };
            t = new System.Timers.Timer();
            t.AutoReset = true;
            t.Interval = 3000;
            t.Elapsed += AnimateIn;

            // Applies the default size, which also hides the control and starts the first
            // slide-out.
            SetSize(_size);
        }

        public int Size
        {
            get { return _size; }
            set
            {
                SetSize(value);
            }
        }

        /// <summary>
        /// The corner button shows btnSource, the slide-out button sldSource.
        /// </summary>
        public void ImageSources(BitmapImage btnSource, BitmapImage sldSource)
        {
            SetButtonImage(Button, btnSource);
            SetButtonImage(SlideButton, sldSource);
        }

        /// <summary>
        /// ApplyTemplate has to run first so that the template's "ButImg" image exists for FindName
        /// to find.
        /// </summary>
        private static void SetButtonImage(Button button, ImageSource source)
        {
            button.ApplyTemplate();
            ((Image)button.Template.FindName("ButImg", button)).Source = source;
        }

        /// <summary>
        /// Sizes are given for a 768-pixel-high screen and scaled to the primary screen. For
        /// example, size 40 on a 1080-high screen gives a 56.25 square button and a 112.5-wide
        /// slide button, while the slide's margin starts at -120, unscaled.
        /// </summary>
        private void SetSize(int value)
        {
            _size = value;
            Button.Width = Button.Height = _size * SystemParameters.PrimaryScreenHeight / 768;
            SlideButton.Width = _size * 2 * SystemParameters.PrimaryScreenHeight / 768;
            SlideButton.Height = Button.Height;
            SlideButton.Margin = new Thickness(-_size * 3, 0, 0, 0);

            Button.Margin = new Thickness(0);
            // Kept invisible until AnimateOut's second storyboard completes and sets opacity back
            // to 1.
            this.Opacity = 0;
            AnimateOut();
        }
        
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button.Opacity = 1;
            SlideButton.IsEnabled = true;
            SlideButton.Visibility = Visibility.Visible;
            AnimateOut();
        }

        private void SlideButton_Click(object sender, RoutedEventArgs e)
        {  
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Runs two half-second margin animations together. With the sizes above, the slide button
        /// moves to left margin -7.5 (112.5/15) and the corner button to -93.75 (56.25*50/30).
        /// </summary>
        private void AnimateOut()
        {

            Storyboard storyboard = new Storyboard();

            ThicknessAnimation moveDoor1 = new ThicknessAnimation();
            moveDoor1.From = SlideButton.Margin;
            moveDoor1.To = new Thickness(-SlideButton.Width / 15, 0, 0, 0);
            moveDoor1.Duration = new Duration(TimeSpan.FromSeconds(0.5));

            storyboard.Children.Add(moveDoor1);
            Storyboard.SetTarget(moveDoor1, SlideButton);
            Storyboard.SetTargetProperty(moveDoor1, new PropertyPath(Control.MarginProperty));
            storyboard.Begin();

            Storyboard storyboard2 = new Storyboard();
            ThicknessAnimation moveDoor2 = new ThicknessAnimation();
            moveDoor2.From = Button.Margin;
            moveDoor2.To = new Thickness(-(Button.Width * 50.0/30.0), 0, 0, 0);
            moveDoor2.Duration = new Duration(TimeSpan.FromSeconds(0.5));


            storyboard2.Children.Add(moveDoor2);

            Storyboard.SetTarget(moveDoor2, this.Button);
            Storyboard.SetTargetProperty(moveDoor2, new PropertyPath(Control.MarginProperty));
            // Showing the control and starting the timer wait for the corner button's animation to
            // end, so the 3-second countdown begins after the slide-out.
            storyboard2.Completed += (s, ee) =>
                {
                    this.Opacity = 1;
                    t.Start();
                };
            storyboard2.Begin(); 
        }

        /// <summary>
        /// Reverses AnimateOut: the slide button goes to a margin of minus the button width and the
        /// corner button back to 0.
        /// </summary>
        private void AnimateIn(object e, ElapsedEventArgs a)
        {

            try
            {
                // Invoke blocks the timer thread until the dispatcher has started both
                // storyboards, and any exception from it is reported.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                                    new ThreadStart(delegate
                                    {
                                        Storyboard storyboard = new Storyboard();

                                        ThicknessAnimation moveDoor1 = new ThicknessAnimation();
                                        moveDoor1.From = SlideButton.Margin;
                                        moveDoor1.To = new Thickness(-Button.Width, 0, 0, 0);
                                        moveDoor1.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                                        storyboard.Children.Add(moveDoor1);
                                        Storyboard.SetTarget(moveDoor1, SlideButton);
                                        Storyboard.SetTargetProperty(moveDoor1, new PropertyPath(Control.MarginProperty));
                                        storyboard.Begin();

                                        Storyboard storyboard2 = new Storyboard();
                                        ThicknessAnimation moveDoor2 = new ThicknessAnimation();
                                        moveDoor2.From = Button.Margin;
                                        moveDoor2.To = new Thickness(0, 0, 0, 0);
                                        moveDoor2.Duration = new Duration(TimeSpan.FromSeconds(0.5));


                                        storyboard2.Children.Add(moveDoor2);

                                        Storyboard.SetTarget(moveDoor2, this.Button);
                                        Storyboard.SetTargetProperty(moveDoor2, new PropertyPath(Control.MarginProperty));
                                        storyboard2.Completed += (s, ee) =>
                                        {
                                            // Hiding the slide button and stopping the timer only
                                            // after the animation keeps AutoReset from repeating
                                            // the slide-in.
                                            SlideButton.Visibility = Visibility.Hidden;
                                            t.Stop();
                                        };
                                        storyboard2.Begin();
                                    }));
            }
            catch (Exception bug)
            {
                Obraro.BugReporter.ReportBug(611, bug);
            } 
             
            
        }

        /// <summary>
        /// Touch on either button acts the same as a click, so the touch and click handlers are
        /// kept in step.
        /// </summary>
        private void SlideButton_TouchDown(object sender, TouchEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void Button_TouchDown(object sender, TouchEventArgs e)
        {
            Button.Opacity = 1;
            SlideButton.IsEnabled = true;
            SlideButton.Visibility = Visibility.Visible;
            AnimateOut();
        }
    }
}
