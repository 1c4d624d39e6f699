using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        /// <summary>
        /// Only one idle animation may run at a time. AnimationCount acts as the guard, so a call
        /// made while another animation is active does nothing.
        /// </summary>
        public void StartRotateAnimation()
        {
            if (AnimationCount == 0)
            {
                Utils.StartupStatus = "Starting rotate animation";
                AnimationCount++;
                MenuItem wItem = FindNewItem();
                AnimatedItem = wItem;
                var rotAnim = new DoubleAnimation
                {
                    From = AnimatedItem.rT.Angle,
                    FillBehavior = FillBehavior.Stop,
                    Duration = TimeSpan.FromSeconds(1.5)
                };
                // The end angle is either 90 degrees back or 90 degrees forward. RandRange(0, 2)
                // yields 0 or 1, so from 0 degrees the target is -90 or +90.
                var newAngle = AnimatedItem.rT.Angle - 90f + 180 * Utils.RandRange(0, 2);
                rotAnim.To = newAngle;
                // FillBehavior.Stop drops the animated value when the animation ends, so the final
                // angle must be written to the base property here or the tile snaps back. In
                // AppModeIsUp the tile is reset upright instead.
                rotAnim.Completed += delegate
                {
                    if (config.AppModeIsUp)
                    {
                        AnimatedItem.rT.Angle = 0;
                    }
                    else
                    {
                        AnimatedItem.rT.Angle = newAngle;
                    }
                    AnimationCount = Math.Max(AnimationCount - 1, 0);
                    // The next idle step is chained only if this item is still the animated one.
                    // This stops an older completion from restarting the cycle after another
                    // animation has taken over.
                    if (doAnimate && wItem == AnimatedItem)
                    {
                        if (GetAniType() == "Grow")
                        {
                            if (config.SkipIdle) StartEmptyAnimation(); else StartGrowAnimation();
                        }
                        else
                        {
                            if (config.SkipIdle) StartEmptyAnimation(); else StartRotateAnimation();
                        }
                    }
                };
                AnimatedItem.rT.BeginAnimation(RotateTransform.AngleProperty, rotAnim);
            }
        }

        /// <summary>
        /// Grows one random tile by 20% and lifts it, with an extra lift and tilt for the "Jump"
        /// and "Tilt" types. It then hands the originals to StopGrowAnimation, which shrinks the
        /// tile back. AnimationCount stays raised until the shrink completes.
        /// </summary>
        public void StartGrowAnimation()
        {
            if (AnimationCount == 0)
            {
                AnimationCount++;
                AnimatedItem = FindNewItem();
                Utils.StartupStatus = "Idle item found";
                try
                {
                    Utils.StartupStatus = "Starting grow animation";
                    Duration dur = new TimeSpan(0, 0, 0, 0, 700);
                    double oldSize = AnimatedItem.Width;
                    // The growth is 20% of the current width. A 100 px tile becomes 120 px,
                    // shifted 10 px left and up so it stays centred.
                    double f = AnimatedItem.Width * 0.2;
                    double newSize = AnimatedItem.Width + f;
                    var animW = new DoubleAnimation
                    {
                        From = oldSize,
                        To = newSize,
                        FillBehavior = FillBehavior.Stop,
                        Duration = dur
                    };
                    // The image box keeps its inset on both sides, so its size is the tile size
                    // minus twice the bottom margin.
                    double m = AnimatedItem.vb.Margin.Bottom;
                    var animImg = new DoubleAnimation
                    {
                        From = oldSize - m * 2.0,
                        To = newSize - m * 2.0,
                        FillBehavior = FillBehavior.Stop,
                        Duration = dur
                    };
                    double oldX = Canvas.GetLeft(AnimatedItem);
                    double newX = oldX - (f / 2.0);
                    var animX = new DoubleAnimation
                    {
                        From = oldX,
                        To = newX,
                        FillBehavior = FillBehavior.Stop,
                        Duration = dur
                    };
                    double oldY = Canvas.GetTop(AnimatedItem);
                    double newY = oldY - (f / 2.0);
                    if (GetAniType() == "Jump")
                    {
                        // "Jump" lifts the tile by 1.5 times the growth, so a 100 px tile moves up
                        // 30 px instead of 10 px.
                        newY = oldY - (f * 1.5);
                    }
                    if (GetAniType() == "Tilt")
                    {
                        newY = oldY - (f * 0.75);
                    }
                    var animY = new DoubleAnimation
                    {
                        From = oldY,
                        To = newY,
                        FillBehavior = FillBehavior.Stop,
                        Duration = dur
                    };
                    // The rotation centre follows half the animated size, so the tilt pivots
                    // around the tile's middle while it grows.
                    var animRT = new DoubleAnimation
                    {
                        From = oldSize / 2,
                        To = newSize / 2,
                        FillBehavior = FillBehavior.Stop,
                        Duration = dur
                    };
                    double oldAngle = AnimatedItem.rT.Angle;
                    double newAngle = oldAngle;
                    if (GetAniType() == "Jump" || GetAniType() == "Tilt")
                    {
                        // The tilt is -15 degrees when RandRange(0, 2) returns 0. Otherwise it is
                        // +15 scaled by 50 to 124%, so the result lies between about -7.5 and +22
                        // degrees.
                        newAngle = AnimatedItem.rT.Angle - 15 + 30 * Utils.RandRange(0, 2) * Utils.RandRange(50, 125) / 100;
                    }
                    var animRTangle = new DoubleAnimation
                    {
                        From = oldAngle,
                        To = newAngle,
                        FillBehavior = FillBehavior.Stop,
                        Duration = dur
                    };
                    // Only the angle animation has a Completed handler. All nine animations share
                    // the same duration, so this one stands in for the whole set and writes every
                    // final value before the shrink starts.
                    animRTangle.Completed += delegate
                    {
                        AnimatedItem.rT.Angle = newAngle;
                        AnimatedItem.Width = newSize;
                        AnimatedItem.Height = newSize;
                        SetItemImageSize(AnimatedItem, newSize - m * 2.0);
                        Canvas.SetLeft(AnimatedItem, newX);
                        Canvas.SetTop(AnimatedItem, newY);
                        StopGrowAnimation(oldAngle, oldSize, oldX, oldY);
                    };
                    AnimatedItem.BeginAnimation(FrameworkElement.WidthProperty, animW);
                    AnimatedItem.BeginAnimation(FrameworkElement.HeightProperty, animW);
                    AnimatedItem.BeginAnimation(Canvas.LeftProperty, animX);
                    AnimatedItem.BeginAnimation(Canvas.TopProperty, animY);
                    AnimatedItem.rT.BeginAnimation(RotateTransform.CenterXProperty, animRT);
                    AnimatedItem.rT.BeginAnimation(RotateTransform.CenterYProperty, animRT);
                    AnimatedItem.rT.BeginAnimation(RotateTransform.AngleProperty, animRTangle);
                    AnimatedItem.vb.BeginAnimation(FrameworkElement.WidthProperty, animImg);
                    AnimatedItem.vb.BeginAnimation(FrameworkElement.HeightProperty, animImg);
                }
                catch (Exception ex)
                {
                    // Failures are reported and not rethrown. AnimationCount then stays raised, so
                    // no further guarded animation starts.
                    Obraro.BugReporter.ReportBug(973, ex);
                }
            }
        }

        /// <summary>
        /// Animates the tile from its current values back to the values saved before the grow. It
        /// is only called after StartGrowAnimation has set AnimatedItem.
        /// </summary>
        public void StopGrowAnimation(double oldAngle, double oldSize, double oldX, double oldY)
        {
            Utils.StartupStatus = "Stopping grow animation";
            Duration dur = new TimeSpan(0, 0, 0, 0, 700);
            var animW = new DoubleAnimation
            {
                From = AnimatedItem.Width,
                To = oldSize,
                FillBehavior = FillBehavior.Stop,
                Duration = dur
            };
            double left = Canvas.GetLeft(AnimatedItem);
            var animX = new DoubleAnimation
            {
                From = left,
                To = oldX,
                FillBehavior = FillBehavior.Stop,
                Duration = dur
            };
            double top = Canvas.GetTop(AnimatedItem);
            var animY = new DoubleAnimation
            {
                From = top,
                To = oldY,
                FillBehavior = FillBehavior.Stop,
                Duration = dur
            };
            double m = AnimatedItem.vb.Margin.Bottom;
            var animImg = new DoubleAnimation
            {
                From = AnimatedItem.Width - m * 2.0,
                To = oldSize - m * 2.0,
                FillBehavior = FillBehavior.Stop,
                Duration = dur
            };
            var animRT = new DoubleAnimation
            {
                From = AnimatedItem.Width / 2,
                To = oldSize / 2,
                FillBehavior = FillBehavior.Stop,
                Duration = dur
            };
            var animRTangle = new DoubleAnimation
            {
                From = AnimatedItem.rT.Angle,
                To = oldAngle,
                FillBehavior = FillBehavior.Stop,
                Duration = dur
            };
            animRTangle.Completed += delegate
            {
                if (config.AppModeIsUp)
                {
                    AnimatedItem.rT.Angle = 0;
                }
                else
                {
                    AnimatedItem.rT.Angle = oldAngle;
                }
                AnimatedItem.Width = oldSize;
                AnimatedItem.Height = oldSize;
                SetItemImageSize(AnimatedItem, oldSize - m * 2.0);
                Canvas.SetLeft(AnimatedItem, oldX);
                Canvas.SetTop(AnimatedItem, oldY);
                // The count is lowered only after the tile has fully shrunk back, so the next idle
                // animation never overlaps this one. Math.Max keeps the count from going below
                // zero.
                AnimationCount = Math.Max(AnimationCount - 1, 0);
                if (doAnimate)
                {
                    if (config.SkipIdle) StartEmptyAnimation(); else StartGrowAnimation();
                }
            };
            AnimatedItem.BeginAnimation(FrameworkElement.WidthProperty, animW);
            AnimatedItem.BeginAnimation(FrameworkElement.HeightProperty, animW);
            AnimatedItem.BeginAnimation(Canvas.LeftProperty, animX);
            AnimatedItem.BeginAnimation(Canvas.TopProperty, animY);
            AnimatedItem.rT.BeginAnimation(RotateTransform.CenterXProperty, animRT);
            AnimatedItem.rT.BeginAnimation(RotateTransform.CenterYProperty, animRT);
            AnimatedItem.rT.BeginAnimation(RotateTransform.AngleProperty, animRTangle);
            AnimatedItem.vb.BeginAnimation(FrameworkElement.WidthProperty, animImg);
            AnimatedItem.vb.BeginAnimation(FrameworkElement.HeightProperty, animImg);
        }

        public MediaElement FindNewVideo()
        {
            MediaElement wItem = curVideo;
            // Loops until it picks a video other than the current one. With no current video, one
            // pass picks any entry. With exactly one video the loop is skipped and the current
            // video is returned again. With an empty list and no current video, RandRange(0, 0)
            // would be indexed, so callers check Count > 0 first.
            while (wItem == curVideo && (curVideo == null || layoutVideos.Count > 1))
            {
                int rn = Utils.RandRange(0, layoutVideos.Count);
                wItem = layoutVideos[rn];
            }
            if (curVideo != null)
            {
                curVideo.Visibility = Visibility.Hidden;
                curVideo.Stop();
            }
            curVideo = wItem;
            return wItem;
        }

        /// <summary>
        /// Plays one randomly chosen layout video, then chains to the next when it ends. With no
        /// videos nothing starts.
        /// </summary>
        private void StartVideoAnimation()
        {
            if (AnimationCount == 0 && layoutVideos.Count > 0)
            {
                AnimationCount++;
                MediaElement wItem = FindNewVideo();
                wItem.Visibility = Visibility.Visible;
                wItem.Volume = config.LayoutVideoVolume;
                wItem.Play();
                // The handler is attached each time a video starts, and MediaElements are reused.
                // It removes itself when it runs, so each playback runs exactly one handler.
                RoutedEventHandler onEnded = null;
                onEnded = delegate
                {
                    wItem.MediaEnded -= onEnded;
                    wItem.Visibility = Visibility.Hidden;
                    AnimationCount = Math.Max(AnimationCount - 1, 0);
                    if (doAnimate)
                    {
                        StartVideoAnimation();
                    }
                };
                wItem.MediaEnded += onEnded;
            }
        }

        private void StartCircleAnimation()
        {
            if (AnimationCount == 0)
            {
                AnimationCount++;
                // Each step adds CircleSpeed degrees over one second, so the angle grows without
                // bound rather than wrapping at 360.
                var newAngle = circleRotator.Angle + config.CircleSpeed;
                var rotAnim = new DoubleAnimation
                {
                    From = circleRotator.Angle,
                    To = newAngle,
                    FillBehavior = FillBehavior.Stop,
                    Duration = TimeSpan.FromSeconds(1)
                };
                rotAnim.Completed += delegate
                {
                    circleRotator.Angle = newAngle;
                    AnimationCount = Math.Max(AnimationCount - 1, 0);
                    if (doAnimate)
                    {
                        StartCircleAnimation();
                    }
                };
                circleRotator.BeginAnimation(RotateTransform.AngleProperty, rotAnim);
            }
        }

        /// <summary>
        /// A one-second opacity fade on the debug label is used only as a timer tick. DeactActive
        /// prevents two ticks from running at once.
        /// </summary>
        private void StartEmptyAnimation()
        {
            if (!DeactActive)
            {
                DeactActive = true;
                var animDT = new DoubleAnimation
                {
                    From = 1f,
                    To = 0.5f,
                    Duration = TimeSpan.FromSeconds(1)
                };
                animDT.Completed += delegate
                {
                    DeactActive = false;
                    // Each tick counts toward the inactivity timeout. With SkipIdle, the tick
                    // hands over to NextAnimation instead of ticking again.
                    CheckDeactTime();
                    if (doAnimate)
                    {
                        if (config.SkipIdle) NextAnimation(); else StartEmptyAnimation();
                    }
                };
                lblDebug.BeginAnimation(OpacityProperty, animDT);
            }
        }

        /// <summary>
        /// Counts idle ticks of about one second each. The date is refreshed on ticks 1, 11, 21 and
        /// so on, or on every tick when seconds are shown. A DeactTime of -1 disables auto-close.
        /// </summary>
        private void CheckDeactTime()
        {
            DeactCount++;
            if (DeactCount % 10 == 1 || config.ShowSeconds)
                FillDateInfo();
            if (config.DeactTime == -1)
            {
            }
            else if (DeactCount > config.DeactTime)
            {
                Close();
            }
        }

        private void MainGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press resets the inactivity counter.
            DeactCount = 0;
        }

        public void ToggleBluetooth()
        {
        }

        private void AddStopLogo()
        {
            string LogoFile = "";
            try
            {
                LogoFile = Path.Combine(_dataDir, "logo.png");
                if (!File.Exists(LogoFile))
                {
                    // When no custom logo file exists in the data directory, the built-in resource
                    // logo is used.
                    LogoFile = @"pack://application:,,,/Resources/onwijslogo600.png";
                }
                var uri1 = new Uri(LogoFile, UriKind.Absolute);
                ImageSource img1 = new BitmapImage(uri1);
                if (config.SideStopLogo)
                {
                    StopLogo1.Source = img1;
                    StopLogo1.Width = config.StopLogoSize;
                    StopLogo1.Opacity = config.StopLogoOpacity;
                    StopLogo1.Margin = new Thickness(-20 + config.StopLogoMargin);
                    StopLogo1.Visibility = Visibility.Visible;
                    StopLogo1.PreviewTouchUp += StopLogo_PreviewTouchUp;
                    StopLogo1.PreviewMouseUp += StopLogo_PreviewMouseUp;
                    StopLogo1.PreviewTouchDown += StopLogo_PreviewTouchDown;
                    StopLogo1.PreviewMouseDown += StopLogo_PreviewMouseDown;
                    StopLogo2.Source = img1;
                    StopLogo2.Width = config.StopLogoSize;
                    StopLogo2.Opacity = config.StopLogoOpacity;
                    StopLogo2.Margin = new Thickness(-20 + config.StopLogoMargin);
                    StopLogo2.Visibility = Visibility.Visible;
                    StopLogo2.PreviewTouchUp += StopLogo_PreviewTouchUp;
                    StopLogo2.PreviewMouseUp += StopLogo_PreviewMouseUp;
                    StopLogo2.PreviewTouchDown += StopLogo_PreviewTouchDown;
                    StopLogo2.PreviewMouseDown += StopLogo_PreviewMouseDown;
                }
                else
                {
                    StopLogoBottom.Source = img1;
                    StopLogoBottom.Width = config.StopLogoSize;
                    StopLogoBottom.Opacity = config.StopLogoOpacity;
                    // The margin is a quarter of the logo width plus the configured margin. A 200
                    // px logo with margin 0 gets 50 px on every side.
                    StopLogoBottom.Margin = new Thickness(StopLogoBottom.Width / 4 + config.StopLogoMargin);
                    StopLogoBottom.Visibility = Visibility.Visible;
                    StopLogoBottom.PreviewTouchUp += StopLogo_PreviewTouchUp;
                    StopLogoBottom.PreviewMouseUp += StopLogo_PreviewMouseUp;
                    StopLogoBottom.PreviewTouchDown += StopLogo_PreviewTouchDown;
                    StopLogoBottom.PreviewMouseDown += StopLogo_PreviewMouseDown;
                    StopLogoTop.Source = img1;
                    StopLogoTop.Width = config.StopLogoSize;
                    StopLogoTop.Opacity = config.StopLogoOpacity;
                    StopLogoTop.Margin = new Thickness(StopLogoTop.Width / 4 + config.StopLogoMargin);
                    StopLogoTop.PreviewTouchUp += StopLogo_PreviewTouchUp;
                    StopLogoTop.PreviewMouseUp += StopLogo_PreviewMouseUp;
                    StopLogoTop.PreviewTouchDown += StopLogo_PreviewTouchDown;
                    StopLogoTop.PreviewMouseDown += StopLogo_PreviewMouseDown;
                    // The top copy starts hidden and is added to lstMirror, so it appears only
                    // when mirrored images are shown.
                    StopLogoTop.Visibility = Visibility.Hidden;
                    lstMirror.Add(StopLogoTop);
                }
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(331, "[" + LogoFile + "]", ex, "");
            }
        }

        private void ShowLogos()
        {
            string LogoDir = "";
            string LogoText = "";
            try
            {
                for (int ntt = 0; ntt < config.GetLogos(); ntt++)
                {
                    LogoDir = config.LogoImageFileName(ntt);
                    LogoText = config.LogoText(ntt);
                    Canvas wCanvas = LogoCanvas;
                    if (config.LogoOnTop(ntt))
                    {
                        wCanvas = LogoTopCanvas;
                    }

                    // A logo whose action needs a camera gets no image path when no camera is
                    // present and camera use is not forced. It then falls through to text, or is
                    // skipped.
                    if (!String.IsNullOrWhiteSpace(config.Action(ntt)) && config.NeedsCamera(ntt) && !Utils.HasCamera && !config.UseCamera)
                    {
                        LogoDir = "";
                    }
                    if (File.Exists(LogoDir))
                    {
                        Image li = AddImage(ntt, wCanvas);
                        // The mirrored copy is added only if the normal copy was created. It
                        // starts hidden and is registered for mirroring.
                        if (li != null && config.LogoDoubleSided(ntt))
                        {
                            Image li2 = AddImage(ntt, wCanvas, true);
                            if (li2 != null)
                            {
                                li2.Visibility = Visibility.Hidden;
                                lstMirror.Add(li2);
                            }
                        }
                    }
                    else if (!String.IsNullOrWhiteSpace(LogoText))
                    {
                        Viewbox li = AddText(ntt, wCanvas);
                        if (li != null && config.LogoDoubleSided(ntt))
                        {
                            Viewbox li2 = AddText(ntt, wCanvas, true);
                            if (li2 != null)
                            {
                                li2.Visibility = Visibility.Hidden;
                                lstMirror.Add(li2);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(335, LogoDir, ex, "");
            }
        }

        private void AddLogoShadow(UIElement el, int tt)
        {
            if (config.LogoShadow(tt))
            {
                var bbb = new DropShadowEffect
                {
                    BlurRadius = 16.0,
                    ShadowDepth = 0.0,
                    Color = Colors.Black,
                    Direction = 315,
                    Opacity = config.LogoShadowOpacity(tt),
                    RenderingBias = RenderingBias.Quality
                };
                el.Effect = bbb;
            }
        }

        /// <summary>
        /// Registers the second-side copies of the enabled controls, then shows or hides every
        /// mirrored element depending on ThreeSixtyInterface. Logos must already be added before
        /// this runs, or they will miss the show or hide.
        /// </summary>
        private void MirrorImages()
        {
            string RunStr = "preparing";
            try
            {
                if (config.VolumeVisible)
                {
                    lstMirror.Add(MainVolumeGrid2);
                }
                if (config.WebButtonVisible)
                {
                    lstMirror.Add(mbWeb2);
                }
                if (config.ModeVisible)
                {
                    lstMirror.Add(mbMode2);
                }
                if (config.InfoVisible)
                {
                    lstMirror.Add(mbInfo2);
                }
                if (config.ShutDownVisible)
                {
                    lstMirror.Add(mbShutDown2);
                }
                if (config.ShowDate)
                {
                    lstMirror.Add(lblDate2);
                }
                if (config.ShowMenuName)
                {
                    lstMirror.Add(lblMenuName2);
                }
                if (config.ThreeSixtyInterface)
                {

                    RunStr = "showing";
                    ShowMirrorImages();
                }
                else
                {
                    RunStr = "hiding";
                    HideMirrorImages();
                }
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(336, "[" + RunStr + "]", ex, "");
            }
        }

        private Image AddImage(int tt, Canvas wCanvas = null, bool Mirrored = false)
        {
            if (wCanvas == null)
            {
                wCanvas = AppCanvas;
            }
            var wFile = config.LogoImageFileName(tt);
            if (!File.Exists(wFile)) { return null; }
            Image layoutImage = new Image();
            int xPos = config.LogoImageX(tt);
            int yPos = config.LogoImageY(tt);
            int iSize = config.LogoImageSize(tt);
            int iAngle = config.LogoImageAngle(tt);
            double rotTime = config.LogoImageRotateTime(tt);
            double iOpacity = config.LogoImageOpacity(tt);
            var wAction = config.Action(tt);
            var wNeedInet = config.NeedsInternet(tt);
            var wSkipCheck = config.SkipCheck(tt);
            if (Mirrored)
            {
                // The mirrored copy is placed point-symmetric across the screen centre and turned
                // 180 degrees. On a 1920-wide screen, x = 400 becomes x = 1520.
                xPos = (int)screenWidth - config.LogoImageX(tt);
                yPos = (int)screenHeight - config.LogoImageY(tt);
                iAngle = config.LogoImageAngle(tt) + 180;
            }
            if (!String.IsNullOrWhiteSpace(wAction) && !wSkipCheck)
                if (!CheckAction(wAction)) return null;
            try
            {
                // The image is added to the canvas before the bitmap is checked. If loading fails,
                // an empty Image stays on the canvas while null is returned.
                wCanvas.Children.Add(layoutImage);
                BitmapImage w = Utils.LoadBitmap(wFile);
                if (config.UseTranquilMode && config.AppModeIsTranquil && config.TranquilLogos)
                {
                    layoutImage.Source = Utils.GreyScaleW(w);
                }
                else
                {
                    layoutImage.Source = w;
                }
                if (w == null)
                {
                    return null;
                }
                double ImgWidth = w.PixelWidth;
                double ImgHeight = w.PixelHeight;
                // The longer side is scaled to iSize and the aspect ratio is kept. A 400x200 image
                // with size 100 becomes 100x50.
                if (ImgWidth > ImgHeight)
                {
                    layoutImage.Width = iSize;
                    layoutImage.Height = iSize * ImgHeight / ImgWidth;
                }
                else
                {
                    layoutImage.Width = iSize * ImgWidth / ImgHeight;
                    layoutImage.Height = iSize;
                }
                ImgWidth = layoutImage.Width;
                ImgHeight = layoutImage.Height;

                layoutImage.Opacity = iOpacity;
                // The stored position is the logo's centre, so half the size is subtracted to get
                // the top-left corner.
                Canvas.SetLeft(layoutImage, (int)(xPos - ImgWidth / 2.0));
                Canvas.SetTop(layoutImage, (int)(yPos - ImgHeight / 2.0));

                var layoutRT = new RotateTransform
                {
                    CenterX = ImgWidth * 0.5,
                    CenterY = ImgHeight * 0.5
                };
                // An angle of -1 means a random angle from 0 to 359 degrees.
                if (iAngle == -1)
                {
                    iAngle = Utils.randGen.Next(0, 360);
                }
                layoutRT.Angle = iAngle;
                layoutImage.RenderTransform = layoutRT;
                if (rotTime != 0)
                {
                    StartRotate(layoutRT, rotTime);
                }


                if (!String.IsNullOrWhiteSpace(wAction))
                {
                    layoutImage.TouchUp += delegate (object sender, TouchEventArgs e)
                    {
                        HandleAction(layoutImage, wAction);
                    };
                    layoutImage.MouseDown += delegate (object sender, MouseButtonEventArgs e)
                    {
                        HandleAction(layoutImage, wAction);
                    };
                }
                // wAction is not null-checked here, so this assumes Action() returns a non-null
                // string.
                if (wAction.StartsWith("StartApp"))
                {
                    // Apps that need internet are dimmed and made untouchable while offline. An
                    // "_disabled" variant of the image is used when it exists.
                    if (wNeedInet && !Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
                    {
                        layoutImage.IsHitTestVisible = false;
                        layoutImage.Opacity = 0.5;
                        string wFileD = wFile.Replace(".", "_disabled.");
                        if (File.Exists(wFileD))
                        {
                            w = Utils.LoadBitmap(wFileD);
                            if (config.UseTranquilMode && config.AppModeIsTranquil && config.TranquilLogos)
                            {
                                layoutImage.Source = Utils.GreyScaleW(w);
                            }
                            else
                            {
                                layoutImage.Source = w;
                            }
                        }
                    }
                    string wFilename = GetAppPath(GetAppFileName(wAction));
                    if (!wFilename.Contains(":")) wFilename = Path.Combine(DataDir, wFilename);
                    string dataDir = Path.GetDirectoryName(DataDir);
                    dataDir = Path.Combine(dataDir, Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName));
                    // A tile that would launch this same executable is half-faded and made
                    // untouchable.
                    if (Utils.NormalizePath(wFilename) == Utils.NormalizePath(dataDir))
                    {
                        layoutImage.Opacity = (iOpacity / 2.0);
                        layoutImage.IsHitTestVisible = false;
                    }
                    AddLogoShadow(layoutImage, tt);
                }
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(846, wFile, ex, "");
            }
            return layoutImage;
        }
    }
}
