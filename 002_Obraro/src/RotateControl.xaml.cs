/*
 * Lays a text out letter by letter around a circle and can spin it, either by moving each
 * TextBlock every frame or by rendering the letters once to a bitmap and rotating that single
 * Image. The constructors only store settings; Loaded hooks CompositionTarget.Rendering, and the
 * first rendering frame measures the whole text, widens the canvases by its baseline on every side
 * and builds the letters through CreateTextCircle. Later frames take the time since the first
 * animated frame plus AnimationOffset, divided by AnimationTime, so one full turn lasts
 * AnimationTime milliseconds. Setting Text, TextFont, TextSize or TextColor after that rebuilds
 * the letters and, in image mode, the bitmap. A fade queue swaps texts by animating Opacity to
 * zero, changing Text and animating it back up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public partial class RotateControl : UserControl
    {
        public RotateControl()
        {
            this.InitializeComponent();
            ImageCanvas = new Canvas();
            RenderCanvas = new Canvas();
            Loaded += RotateControl_Loaded;
        }

        //constructor with parameters
        public RotateControl(string text, double diameter, double animationtime, double fontsize, double fillFactor, Point center)
        {
            _text = text;
            _diameter = diameter;
            _animationTime = animationtime;
            _fontSize = fontsize;
            _fillFactor = fillFactor;
            // _center holds the top-left corner of the circle's bounding square, not its middle: a
            // center of (300,200) with diameter 100 is stored as (250,150).
            _center = new Point(center.X -diameter/2, center.Y -diameter/2);
            this.InitializeComponent();
            ImageCanvas = new Canvas();
            ImageCanvas.Width = diameter;
            ImageCanvas.Height = diameter;
            RenderCanvas = new Canvas();
            RenderCanvas.Width = diameter;
            RenderCanvas.Height = diameter;
            // Unlike the runAsImage constructor, this one shifts RenderCanvas up and left by one
            // diameter in layout; ExportToPng lifts that transform while it renders.
            RenderCanvas.LayoutTransform = new TranslateTransform(-diameter, -diameter);
            Loaded += RotateControl_Loaded;
        }

        //constructor with parameters, runasimage
        public RotateControl(string text, double diameter, double animationtime, double fontsize, double fillFactor, Point center, bool runAsImage)
        {
            _text = text;
            _diameter = diameter;
            _animationTime = animationtime;
            _fontSize = fontsize;
            _fillFactor = fillFactor;
            _runAsImage = runAsImage;
            _center = new Point(center.X - diameter / 2, center.Y - diameter / 2);
            this.InitializeComponent();
            ImageCanvas = new Canvas();
            ImageCanvas.Width = diameter;
            ImageCanvas.Height = diameter;
            RenderCanvas = new Canvas();
            RenderCanvas.Width = diameter;
            RenderCanvas.Height = diameter;
            Loaded += RotateControl_Loaded;
        }

        void RotateControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the tree, and a canvas that already
            // has a parent cannot be added a second time.
            if (!RotateCanvas.Children.Contains(ImageCanvas))
                RotateCanvas.Children.Add(ImageCanvas);
            // Removing before adding keeps repeated Loaded events from stacking subscriptions. A
            // static text (AnimationTime 0) still needs one frame to be built, which is why
            // _firstRun alone also subscribes.
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            if (_firstRun || _animationTime != 0)
                CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        #region startrender
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (_allowRotate)
            {
                if (_firstRun)
                {
                    if (!_textChanged)
                    {
                        _formattedText = new FormattedText(_text, (System.Globalization.CultureInfo.GetCultureInfo("en-us")), FlowDirection.LeftToRight, new Typeface(_font.ToString()), TextSize, Brushes.Black);
                        // This runs once, so the margin always matches the baseline of the text at
                        // the TextSize in use on the first frame.
                        ImageCanvas.Width += _formattedText.Baseline *2;//offset van de tekst radius (text wordt buiten de cirkel geplaatst)
                        ImageCanvas.Height += _formattedText.Baseline*2;//offset van de tekst radius
                        RenderCanvas.Width += _formattedText.Baseline * 2;
                        RenderCanvas.Height += _formattedText.Baseline * 2;
                        CreateTextCircle();
                    }
                    _firstRun = false;

                    // In image mode the letters on RenderCanvas were already snapshotted into
                    // _image by CreateTextCircle; from here on only that image is shown and
                    // turned.
                    if (_runAsImage)
                    {
                        // The bitmap includes the baseline margin on each side, so moving it up
                        // and left by one baseline puts the circle's bounding square at Center.
                        Canvas.SetLeft(_image, Center.X - (_formattedText.Baseline));
                        Canvas.SetTop(_image, Center.Y - (_formattedText.Baseline));
                        ImageCanvas.Children.Clear();
                        RenderCanvas.Children.Clear();
                        ImageCanvas.Children.Add(_image);
                        // Installed once here and then only updated in place by later frames.
                        _image.RenderTransform = new RotateTransform(0, _image.Height / 2, _image.Width / 2);
                    }
                    // With AnimationTime 0 nothing moves after the build, so the handler removes
                    // itself.
                    if (_animationTime == 0)
                        CompositionTarget.Rendering -= CompositionTarget_Rendering;
                }
                else
                {
                    if (_runAsImage)
                    {
                        Canvas.SetLeft(_image, Center.X - _formattedText.Baseline);
                        Canvas.SetTop(_image, Center.Y - _formattedText.Baseline);
                        // CompositionTarget.Rendering passes RenderingEventArgs, whose
                        // RenderingTime is the frame's timestamp.
                        RenderingEventArgs args = (RenderingEventArgs)e;
                        // It's the first rendering frame.
                        if (_lastTime == null)
                            _lastTime = args.RenderingTime;

                        // _lastTime is never reset, so after StopRotating and StartRotating the
                        // angle jumps to where continuous rotation would have been.
                        TimeSpan elapsedTime = args.RenderingTime - _lastTime.Value;
                        // orientation counts turns: with AnimationTime 100000, offset 0 and 25000
                        // ms elapsed it is 0.25, and orientation % 1 times 360 gives 90 degrees.
                        double orientation = ((_animationOffset + elapsedTime.TotalMilliseconds) / _animationTime);


                        if (_image.RenderTransform.GetType() == typeof(RotateTransform))
                            ((RotateTransform)_image.RenderTransform).Angle = (_rotationleft*(360 * (orientation % 1)));
                    }
                    else
                    {
                        RotateTextBlocks(e);
                    }
                }
            }
        }
        #endregion

        private void RotateTextBlocks(EventArgs e)
        {



            // Same time base as the image path: elapsed milliseconds since the first animated
            // frame.
            RenderingEventArgs args = (RenderingEventArgs)e;
            // It's the first rendering frame.
            if (_lastTime == null)
                _lastTime = args.RenderingTime;

            TimeSpan elapsedTime = args.RenderingTime - _lastTime.Value;

            double aantalletters = _textList.Count;

            double allewidth = 0;
            double maxheight = 0;
            // maxheight ends as the baseline of the whole text, or 0 when there are no letters.
            foreach (TextBlock textblock in _textList)//neem voor alle letters de breedte
            {
                // ActualWidth comes from layout, so letters not yet measured count as zero width.
                allewidth += textblock.ActualWidth;
                maxheight = _formattedText.Baseline;
            }
            // _fillFactor2 is the share of the full circle the text fills, so omtrek is the arc
            // length available to the letters.
            double omtrek = Math.PI * CircleDiameter * _fillFactor2;//omtrek van de (gevulde) cirkel

            // When the letters are wider than the arc this gap is negative and neighbouring
            // letters overlap.
            double ruimteTussenTekst = (omtrek - allewidth) / aantalletters;//de randomafstand van elke letter
            double eigenBreedte = 0;

            // Each letter gets an angle from its own slot plus the shared time-based phase.
            for (int i = 0; i < aantalletters; i++)//voor elke letter
            {
                TextBlock textblock = _textList[i];
                if (_sameWidth)//als alle letters even breed zijn
                {
                    // Equal-width mode puts each letter on a circle of radius CircleDiameter/2 +
                    // FontSize/2 at angle i·2π·fill/n plus the phase. With 10 letters and fill
                    // 0.5, letter 2 sits at 0.2π (36°). This path does not read _rotationleft.
                    Canvas.SetLeft(textblock, (CircleDiameter / 2 + textblock.FontSize / 2) * Math.Cos(i * Math.PI * 2 / aantalletters / (1 / _fillFactor2) + (_animationOffset + elapsedTime.TotalMilliseconds) * Math.PI * 2 / _animationTime) + CircleDiameter / 2 + textblock.FontSize / 2 + Center.X);
                    Canvas.SetTop(textblock, (CircleDiameter / 2 + textblock.FontSize / 2) * (Math.Sin(i * Math.PI * 2 / aantalletters / (1 / _fillFactor2) + (_animationOffset + elapsedTime.TotalMilliseconds) * Math.PI * 2 / _animationTime)) + CircleDiameter / 2 + textblock.FontSize / 2 + Center.Y);
                    // Adding 90 degrees turns each letter along the circle instead of along its
                    // radius; a new transform is allocated every frame here.
                    textblock.RenderTransform = new RotateTransform(((360 / aantalletters / (1 / _fillFactor2)) * (i) + 90) + ((360 * (((_animationOffset + elapsedTime.TotalMilliseconds) / _animationTime) % 1))), textblock.FontSize / 2, textblock.FontSize / 2);
                    continue;

                }

                // The fill factors cancel, so offsetno is the arc before this letter as a fraction
                // of the full circumference π·CircleDiameter.
                double offsetno = eigenBreedte * _fillFactor2 / omtrek;

                double animationpart = ((_animationOffset + elapsedTime.TotalMilliseconds) / _animationTime);

                // Each letter is parked at the top centre of the circle and reaches its place only
                // through the rotation about the circle centre.
                Canvas.SetLeft(textblock, Center.X + CircleDiameter/2 - textblock.ActualWidth/2);
                Canvas.SetTop(textblock, Center.Y - maxheight);

                if (textblock.RenderTransform.GetType() == typeof(RotateTransform))
                {
                    // plaats1 places the letter by its measured width, plaats2 by an even slot
                    // (letter 1 of 4 with fill 0.5 gets 45° plus phase); the final angle is their
                    // average, and since both carry the phase it counts once.
                    double plaats1 = 360 * (offsetno + ((textblock.ActualWidth / 2) * _fillFactor2 / allewidth)) + _rotationleft * (360 * (animationpart % 1));
                    double plaats2 = ((360 * i * _fillFactor2 / aantalletters) + _rotationleft * (360 * (animationpart % 1))); //gehele hoek die het gevulde deel moet beslaan omdat er tekst in zit
                    ((RotateTransform)textblock.RenderTransform).Angle = (plaats1 + plaats2) / 2;
                    ((RotateTransform)textblock.RenderTransform).CenterX = textblock.ActualWidth / 2;
                    ((RotateTransform)textblock.RenderTransform).CenterY = (CircleDiameter / 2) + maxheight;
                }
                else
                {
                    // A transform of another type is replaced, after which the branch above
                    // updates it in place on later frames.
                    textblock.RenderTransform = new RotateTransform();
                    double plaats1 = 360 * (offsetno + ((textblock.ActualWidth / 2) * _fillFactor2 / allewidth)) + _rotationleft * (360 * (animationpart % 1));
                    double plaats2 = ((360 * i * _fillFactor2 / aantalletters) + _rotationleft * (360 * (animationpart % 1)));
                    ((RotateTransform)textblock.RenderTransform).Angle = (plaats1 + plaats2) / 2;
                    ((RotateTransform)textblock.RenderTransform).CenterX = textblock.ActualWidth / 2;
                    ((RotateTransform)textblock.RenderTransform).CenterY = (CircleDiameter / 2) + maxheight;
                }
                // Advances by this letter's width plus the even gap, feeding offsetno of the next
                // letter.
                eigenBreedte += textblock.ActualWidth + ruimteTussenTekst;
            }
        }

        #region CreateTextCircle
        private void CreateTextCircle()
        {
            // With an 11-letter text and FillFactor 20 this is 0.55 of the circle; a FillFactor
            // smaller than the text length makes the text wrap past a full turn.
            _fillFactor2 = (_text.Length / _fillFactor);//hoek die het gevulde deel moet beslaan om duidelijk te maken dat tekst bij elkaar hoort
            double allewidth = 0; //totale breedte om te verdelen bij negatieve spacing
            foreach (char letter in _text) //voor elke letter
            {
                // One TextBlock per character, so letter widths and rotations can be set one by
                // one; _textList is not cleared here, so callers must clear it before rebuilding.
                TextBlock textblock = new TextBlock();
                textblock.FontFamily = _font;
                textblock.FontSize = _fontSize;
                textblock.Foreground = _color;
                textblock.Text = letter.ToString();
                // FormattedText supplies the width now, because the new TextBlocks have not been
                // laid out and their ActualWidth is still zero.
                FormattedText text = new FormattedText(textblock.Text, (System.Globalization.CultureInfo.GetCultureInfo("en-us")), FlowDirection.LeftToRight, new Typeface(textblock.FontFamily.ToString()), textblock.FontSize, Brushes.Black);
                _textList.Add(textblock);

                allewidth += text.WidthIncludingTrailingWhitespace;
                // Letters destined for the bitmap go to RenderCanvas, which is rendered
                // off-screen; otherwise they live directly on the visible ImageCanvas.
                if (_runAsImage) { RenderCanvas.Children.Add(textblock); }
                else { ImageCanvas.Children.Add(textblock); }
            }

            // The static layout is only computed when _secondRun is false: on the first build, for
            // every text in image mode, where the bitmap is a snapshot of these positions, and for
            // text that does not turn.
            // After a Text change while the text turns live, the rendering handler places the
            // letters each frame instead.
            if (!_secondRun)
            {
                double eigenBreedte = 0;
                double omtrek = Math.PI * CircleDiameter * _fillFactor2;//omtrek van de (gevulde) cirkel
                // The arc left over after all letter widths is split evenly between the letters.
                double ruimteTussenTekst = (omtrek - allewidth) / _textList.Count;
                for (int i = 0; i < _textList.Count; i++)
                {
                    TextBlock textblock = _textList[i];
                    FormattedText text = new FormattedText(textblock.Text, (System.Globalization.CultureInfo.GetCultureInfo("en-us")), FlowDirection.LeftToRight, new Typeface(textblock.FontFamily.ToString()), textblock.FontSize, Brushes.Black);

                    double offsetno = eigenBreedte * _fillFactor2 / omtrek;
                    double letterwidthincludingspace = text.WidthIncludingTrailingWhitespace;
                    double letterwidth = text.Width;

                    // Centres the letter above the circle's top; adding the whole text's baseline
                    // accounts for the margin the first frame added around the circle.
                    Canvas.SetLeft(textblock, (CircleDiameter / 2) - (text.WidthIncludingTrailingWhitespace / 2) + _formattedText.Baseline);
                    // Puts the letter's own baseline on the line one whole-text baseline below the
                    // canvas top, which is the circle's top edge, so letters stand outside the
                    // circle.
                    Canvas.SetTop(textblock, -(text.Baseline) + _formattedText.Baseline);
                    textblock.RenderTransform = new RotateTransform();
                    double plaats1 = (360 * (offsetno + ((text.Width / 2) * _fillFactor2 / allewidth)));
                    double plaats2 = 360 * (i * _fillFactor2 / _textList.Count);
                    ((RotateTransform)textblock.RenderTransform).Angle = (plaats1 + plaats2) / 2;
                    ((RotateTransform)textblock.RenderTransform).CenterX = text.WidthIncludingTrailingWhitespace / 2;
                    ((RotateTransform)textblock.RenderTransform).CenterY = (CircleDiameter / 2) + text.Baseline;
                    eigenBreedte += text.WidthIncludingTrailingWhitespace + ruimteTussenTekst;

                }
            }
        

            if (_runAsImage)
            {
                // After this call _image holds a fresh bitmap of RenderCanvas; the name argument
                // is built from text, font, size and colour.
                ExportToPng(RenderCanvas, _text+"-"+_font.Source+"-"+ _fontSize.ToString()+ _color.ToString()); 
            }
        }

        //https://stackoverflow.com/questions/3122828/save-as-various-controls-wpf-to-png-svg
        public void ExportToPng(Canvas surface, string filenaam)
        {
            // Temporarily remove the transform for the rendering (layout will take care of it).
            var transform = surface.LayoutTransform;
            // Restored a few lines below, after rendering.
            surface.LayoutTransform = null;

            // Render to bitmap
            var size = new Size(surface.Width, surface.Height);
            // RenderCanvas is not put in the visual tree by this class, so an explicit Measure and
            // Arrange at its own size gives it a layout to render.
            surface.Measure(size);
            surface.Arrange(new Rect(size));
            // The size is truncated to whole pixels; at 96 DPI one device-independent unit equals
            // one pixel, and Pbgra32 keeps the transparent background.
            var renderBitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32);
            renderBitmap.Render(surface);
            _image = new Image();
            _image.Source = renderBitmap;
            _image.Width = size.Width;
            _image.Height = size.Height;


            if (filenaam.Contains(":")) //vervang dubbele punt met bepalingsmogelijkheid in split string
                filenaam = filenaam.Replace(":", "-");

            // Restore the previously saved transform.
            surface.LayoutTransform = transform;

            surface = null;
            renderBitmap = null;

            // A second collection after waiting for finalizers reclaims objects those finalizers
            // released; this blocks the UI thread while it runs.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

        }


        #endregion

        /// <summary>
        /// Meant as the last call: afterwards ImageCanvas, _textList and the font are null, so the
        /// property setters and a restart can no longer be used.
        /// </summary>
        public void Clear()
        {
            _image = null;
            _textList = null;
            ImageCanvas.Children.Clear();
            ImageCanvas = null;
            _text = null;
            _animationTime = 0;
            _animationOffset = 0;
            _formattedText = null;
            _fontSize = 0;
            _font = null;
            StopRotating();
        }

        //stop the animation
        public void StopRotating()
        {
            // The flag alone would stop any work in the handler; removing the subscription also
            // stops the per-frame callback.
            _allowRotate = false;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }

        //starts the animation
        public void StartRotating()
        {
            // The handler is added without being removed first, so two calls in a row make it run
            // twice per frame.
            _allowRotate = true;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        //change text through fade with set position in front and back
        public void ChangeTextThroughFade(string newText, double fadeoutduration, double fadeinduration, double endopacity)
        {
            // While this is true, ChangeTextThroughFadeQueue only queues new texts instead of
            // starting a fade.
            _isAnimating = true;//to fill queue when animation is running

            // fade out 
            DoubleAnimation opacityChange = new DoubleAnimation();
            // Starting from the current opacity lets a fade begin from a partly faded state.
            opacityChange.From = Opacity;
            opacityChange.To = 0;
            opacityChange.Duration = TimeSpan.FromMilliseconds(fadeoutduration);
            // HoldEnd leaves Opacity at the exact To value, which the equality checks in Completed
            // depend on.
            opacityChange.FillBehavior = FillBehavior.HoldEnd;

            // One animation object serves every phase, so this handler runs after each fade-out
            // and each fade-in and tells them apart by the opacity reached.
            opacityChange.Completed += delegate (object send, EventArgs ea)
            {
                if (Opacity == 0)
                {
                    Text = newText;
                    //fade in 
                    opacityChange.BeginTime = TimeSpan.FromMilliseconds(0);
                    opacityChange.From = 0;
                    opacityChange.To = endopacity;
                    opacityChange.Duration = TimeSpan.FromMilliseconds(fadeinduration);
                    BeginAnimation(OpacityProperty, opacityChange);
                }
           
                // Reached after a fade-in: either the cycle ends or the next queued text starts
                // its fade-out.
                if (Opacity == endopacity)
                {
                    if (_changeTextThroughFadeQueue.Count == 0)
                    {
                        _isAnimating = false;
                        opacityChange = null;
                    }
                    else
                    {
                        KeyValuePair<string, double> kvp = _changeTextThroughFadeQueue.Dequeue();
                        // In loop mode a dequeued entry goes back to the end, so the texts cycle
                        // until LoopTextFade is set false.
                        if (_loopTextFade)//push the same back to the end of the queue if it loops
                            _changeTextThroughFadeQueue.Enqueue(kvp);

                        // The queued wait delays the start of the next fade-out.
                        opacityChange.BeginTime = TimeSpan.FromMilliseconds(kvp.Value);
                        // Changes the captured text, so the next zero-opacity branch shows the
                        // queued entry.
                        newText = kvp.Key;

                        opacityChange.From = endopacity;
                        opacityChange.To = 0;
                        BeginAnimation(OpacityProperty, opacityChange);
                    }

                }


            };
            BeginAnimation(OpacityProperty, opacityChange);


        }

        //fill queue
        public void ChangeTextThroughFadeQueue(string newText, double fadeoutduration, double fadeinduration, double waittime, double endopacity)
        {
            // Only text and wait time are queued; fade durations and end opacity stay those of the
            // call that started the cycle.
            if (_isAnimating)//is already running
            {
                _changeTextThroughFadeQueue.Enqueue(new KeyValuePair<string, double>(newText, waittime));//voeg toe aan einde van queue
            }
            else //animation stops because nothing to show in queue
            {
                // In loop mode the first text is queued too, so it returns after the others.
                if (_loopTextFade)//if it loops voeg toe aan de queue 
                {
                    _changeTextThroughFadeQueue.Enqueue(new KeyValuePair<string, double>(newText, waittime));
                }

                ChangeTextThroughFade(newText, fadeoutduration, fadeinduration, endopacity);

            }
        }

        #region properties
        /// <summary>
        /// Milliseconds per full turn. Loaded and the first frame read it to decide whether the
        /// handler stays subscribed, so changing it afterwards does not add or remove that
        /// subscription.
        /// </summary>
        public double AnimationTime
        {
            get
            {
                return _animationTime;
            }
            set { _animationTime = value; }
        }
        /// <summary>
        /// Milliseconds added to the elapsed time, shifting the start angle: 25000 with
        /// AnimationTime 100000 starts a quarter turn in.
        /// </summary>
        public double AnimationOffset
        {
            get
            {
                return _animationOffset;
            }
            set { _animationOffset = value; }
        }
        public bool RunAsImage
        {
            get
            {
                return _runAsImage;
            }
            set { _runAsImage = value; }
        }
        public double FillFactor
        {
            get
            {
                return _fillFactor;
            }
            set { _fillFactor = value; }
        }
        /// <summary>
        /// Reading returns the stored top-left corner, not the value set; the setter uses the
        /// current CircleDiameter, so set the diameter first.
        /// </summary>
        public Point Center
        {
            get
            {
                return _center;
            }
            set
            {
                _center = new Point(value.X - CircleDiameter / 2, value.Y - CircleDiameter / 2);
            }
        }

        /// <summary>
        /// Only the live per-frame path reads this; the static layout in CreateTextCircle and the
        /// image mode ignore it.
        /// </summary>
        public bool CharWidthIsEqual
        {
            get
            {
                return _sameWidth;
            }
            set { _sameWidth = value; }
        }

        public bool LoopTextFade
        {
            get
            {
                return _loopTextFade;
            }
            set
            {
                if (value == false)
                {
                    _changeTextThroughFadeQueue.Clear();//doe maar en clear
                }
                _loopTextFade = value;
            }
        }

        /// <summary>
        /// Stored as a sign, 1 or -1, that multiplies the time-based angle in the image path and
        /// the varying-width letter path.
        /// </summary>
        public bool RotationLeft
        {
            get
            {
                if (_rotationleft == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                    _rotationleft = 1;
                else
                    _rotationleft = -1;
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Before the first frame only the text is stored; that frame builds the letters.
                if (_formattedText == null)
                {
                    // The first frame uses this text, so no rebuild is needed yet.
                    _text = value;
                    return;
                }
                // Rebuilds all letters from scratch. While the text turns live, _secondRun skips
                // the static layout, because the rendering handler places the letters each frame.
                _textList.Clear();
                ImageCanvas.Children.Clear();
                RenderCanvas.Children.Clear();
                _secondRun = _animationTime != 0 && _allowRotate;
                _text = value;
                if (_runAsImage)
                {
                    _secondRun = false;
                    // This flag is never cleared, so later first-run frames skip rebuilding and
                    // only reinstall the bitmap.
                    _textChanged = true;//nodig voor het runasimage (bug: nadat je out image er weer in stopt met een nieuw size dan is het full formattedwidth niet berekend)
                }
                CreateTextCircle();
                if (_runAsImage)
                {
                    // Makes the next frame swap in the new bitmap and re-create its rotation.
                    _firstRun = true;
                }
            }
        }
        public string TextFont
        {
            get
            {
                string font = _font.Source;
                return font;
            }
            set
            {
                _font = new FontFamily(value);

                // With no letters built yet, only the font is stored and the first frame uses it.
                if (_textList.Count != 0)
                {
                    for (int i = 0; i < _textList.Count; i++)
                    {
                        TextBlock textblock = _textList[i];
                        textblock.FontFamily = _font;
                    }
                    ExportToPng(RenderCanvas, _text + "-" + _font.Source + "-" + _fontSize.ToString() + _color.ToString());
                    // In image mode the Text assignment rebuilds the letters and the bitmap again
                    // and queues the new image for the next frame.
                    if (_runAsImage) Text = _text;
                }
            }
        }
        /// <summary>
        /// Unlike TextFont, this leaves existing letters and the bitmap untouched.
        /// </summary>
        public string FontName { get { return _font.Source; } set { _font = new FontFamily(value); } }

        public double TextSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;

                if (_textList.Count != 0)
                {
                    for (int i = 0; i < _textList.Count; i++)
                    {
                        TextBlock textblock = _textList[i];
                        textblock.FontSize = _fontSize;
                    }
                    ExportToPng(RenderCanvas, _text + "-" + _font.Source + "-" + _fontSize.ToString()+  _color.ToString());
                    if (_runAsImage) Text = _text;
                }
            }
        }
        public Brush TextColor
        {
            get
            {
                Brush color = _color;
                return color;
            }
            set
            {
                _color = value;

                if (_textList.Count != 0)
                {
                    for (int i = 0; i < _textList.Count; i++)
                    {
                        TextBlock textblock = _textList[i];
                        textblock.Foreground = _color;
                    }
                    ExportToPng(RenderCanvas, _text + "-" + _font.Source + "-" + _fontSize.ToString() + _color.ToString());
                    if (_runAsImage) Text = _text;
                }
            }
        }
        /// <summary>
        /// Only ImageCanvas is resized, to the bare diameter without the baseline margin; existing
        /// letters keep their layout.
        /// </summary>
        public double CircleDiameter
        {
            get
            {
                return _diameter;
            }
            set
            {
                _diameter = value;
                ImageCanvas.Width = value;
                ImageCanvas.Height = value;
            }
        }
        #endregion properties

        //Declare variables
        #region variables
        private double _diameter;
        /// <summary>
        /// 100000 ms is one full turn every 100 seconds.
        /// </summary>
        private Double _animationTime = 100000;
        private Double _animationOffset = 0;
        /// <summary>
        /// Timestamp of the first animated frame; all angles are measured from it.
        /// </summary>
        private TimeSpan? _lastTime;
        private List<TextBlock> _textList = new List<TextBlock>();
        private Image _image;
        private Canvas ImageCanvas;
        private Canvas RenderCanvas;
        /// <summary>
        /// True until the first frame has built the letters; image mode sets it again after a text
        /// change.
        /// </summary>
        private bool _firstRun = true;
        /// <summary>
        /// When true, CreateTextCircle skips the static layout because the rendering handler places
        /// the letters.
        /// </summary>
        private bool _secondRun = false;
        private bool _runAsImage = false;
        private bool _loopTextFade = false;
        private bool _isAnimating = false;
        private bool _textChanged = false;
        private bool _allowRotate = true;
        private Point _center;
        private string _text = ("Dont Forget To Add Text");
        private FontFamily _font = new FontFamily("Impact");
        private double _fontSize = 15;
        /// <summary>
        /// Metrics of the whole text; its Baseline is the margin around the circle and the position
        /// offset used throughout.
        /// </summary>
        private FormattedText _formattedText;
        /// <summary>
        /// Divides the text length to give the filled share of the circle.
        /// </summary>
        private double _fillFactor = 20;
        /// <summary>
        /// Share of the circle the text spans, derived in CreateTextCircle.
        /// </summary>
        private double _fillFactor2;
        private Brush _color = Brushes.Black;
        private bool _sameWidth = false;
        private int _rotationleft = 1;//1=left, -1=right

        /// <summary>
        /// Each entry pairs a text with the milliseconds to wait before its fade-out starts.
        /// </summary>
        private Queue<KeyValuePair<string, double>> _changeTextThroughFadeQueue = new Queue<KeyValuePair<string, double>>();//keyvalue die houdt bij welke text en hoelang 'ie moet wachten
        #endregion
    }
}
