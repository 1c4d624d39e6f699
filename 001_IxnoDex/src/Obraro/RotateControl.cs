/*
 * Draws a string around a circle, one TextBlock per character, each turned by a RotateTransform
 * whose pivot is the circle's middle, and can spin the ring. AddText lays the letters out. In
 * image mode they are drawn on RenderCanvas and flattened by ConvertToImage into one Image, which
 * the frame handler rotates. Otherwise they stay on ImageCanvas and RotateTextBlocks moves every
 * block on each frame. CompositionTarget_Rendering does one-off setup on the first frame and then
 * advances a phase equal to elapsed rendering time divided by AnimationTime, while text changes
 * can be queued and swapped behind an opacity fade driven by one reused DoubleAnimation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace Obraro
{
    /// <summary>
    /// Interaction logic for RotateControl.xaml
    /// </summary>
    public partial class RotateControl : UserControl
    {
        /// <summary>
        /// Circle diameter in device-independent units; the canvases start at this size and grow by
        /// twice the text height on the first frame.
        /// </summary>
        private double _diameter;
        private List<TextBlock> _textList = new List<TextBlock>();
        /// <summary>
        /// True until the first frame's setup has run; the Text setter sets it again in image mode
        /// so the next frame rebuilds the image.
        /// </summary>
        private bool _firstRun = true;

        /// <summary>
        /// When true, AddText adds the letters but keeps their earlier positions and the stored
        /// text width.
        /// </summary>
        private bool _secondRun = false;
        /// <summary>
        /// Rendering time of the first animated frame; elapsed time is measured from it, and
        /// nothing here resets it, so stopping and restarting does not restart the phase.
        /// </summary>
        private TimeSpan? _lastTime;
        /// <summary>
        /// When set, each dequeued fade entry is appended again so the queue cycles.
        /// </summary>
        private bool _loopTextFade = false;
        private bool _isAnimating = false;
        /// <summary>
        /// Set by an image-mode text change so the first-frame setup skips padding the canvases and
        /// rebuilding the letters, which the setter has already done.
        /// </summary>
        private bool _textChanged = false;
        /// <summary>
        /// Top-left corner of the circle, not its middle: every writer subtracts half the diameter
        /// from the given point.
        /// </summary>
        private Point _center;
        /// <summary>
        /// Cleared by StopRotating; while false the frame handler does nothing.
        /// </summary>
        private bool _allowRotate = true;
        private string _text = "Dont Forget To Add Text";
        private FontFamily _font = new FontFamily("Segoe UI");
        private double _fontSize = 16.0;
        private FontWeight _fontWeight = FontWeights.Normal;
        private Brush _color = Brushes.Black;
        private Brush _outlineColor = Brushes.White;
        /// <summary>
        /// Milliseconds per full turn; zero means the ring is drawn once and never animated.
        /// </summary>
        public double AnimationTime { get; set; } = 100000.0;
        /// <summary>
        /// Milliseconds added to the elapsed time before dividing by AnimationTime, which shifts
        /// the starting angle.
        /// </summary>
        public double AnimationOffset { get; set; } = 0.0;
        public bool RunAsImage { get; set; } = false;
        /// <summary>
        /// Divisor for letter spacing: a larger value makes each gap smaller and gives the text a
        /// smaller share of the ring, since _relTextSize is length / FillFactor.
        /// </summary>
        public double FillFactor { get; set; } = 20;
        public bool CharWidthIsEqual { get; set; } = false;
        /// <summary>
        /// Radius, in whole-unit offsets, of the disc of outline copies drawn under the main text;
        /// zero draws none.
        /// </summary>
        public double OutlineSize { get; set; } = 0;
        public bool Shadow { get; set; } = false;
        public Color ShadowColor { get; set; }
        /// <summary>
        /// When true, the first-frame setup turns the image back by half the text's arc so the text
        /// is centred on Orientation.
        /// </summary>
        public bool Centered { get; set; }
        /// <summary>
        /// Direction sign, 1 or -1, multiplied into the animated angle.
        /// </summary>
        private int _rotationleft = 1;
        /// <summary>
        /// Baseline of the whole text, used as the padding added on each side of the canvases and
        /// as the offset that keeps letters inside them.
        /// </summary>
        private double _textHeight;
        private double _textWidth;
        /// <summary>
        /// Share of the circumference covered by the laid-out text, gaps included; used for
        /// centring.
        /// </summary>
        private double _relTextWidth;
        /// <summary>
        /// Text length divided by FillFactor; scales the arc the per-frame layout spreads letters
        /// over. Example: 10 letters with FillFactor 20 give 0.5, half the ring.
        /// </summary>
        private double _relTextSize;
        /// <summary>
        /// Holds the visible content: the letters in per-frame mode, or the single rendered Image
        /// in image mode.
        /// </summary>
        private Canvas ImageCanvas;
        /// <summary>
        /// Off-screen surface the letters are drawn on in image mode before being flattened into a
        /// bitmap.
        /// </summary>
        private readonly Canvas RenderCanvas;
        /// <summary>
        /// Pending fade changes as pairs of text and the wait in milliseconds before that entry's
        /// fade-out starts.
        /// </summary>
        private readonly Queue<KeyValuePair<string, double>> _changeTextThroughFadeQueue = new Queue<KeyValuePair<string, double>>();
        private FormattedText _formattedText;
        private Image _rcImage;
        /// <summary>
        /// Pixels per DIP passed to every FormattedText built here; set from the control's DPI in
        /// the parameterless constructor.
        /// </summary>
        readonly double ppd;
        /// <summary>
        /// Base rotation in degrees applied to the image before the animated part.
        /// </summary>
        public double Orientation { get; set; }
        /// <summary>
        /// Centring shift in degrees last subtracted from Orientation; it is added back before a
        /// new one is applied, so repeated rebuilds do not accumulate.
        /// </summary>
        private double _centeredShift;

        /// <summary>
        /// Builds only ImageCanvas with no size set; diameter and text keep their field defaults.
        /// </summary>
        public RotateControl()
        {
            InitializeComponent();
            ImageCanvas = new Canvas();
            ppd = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            this.Loaded += RotateControl_Loaded;
        }

        /// <summary>
        /// The center argument is the circle's middle and is stored as its top-left corner.
        /// Example: diameter 200 at (300, 300) stores (200, 200).
        /// </summary>
        public RotateControl(string text, double diameter, double animationtime, double fontsize, string fontWeight, double fillFactor, Point center)
        {
            _text = text;
            _diameter = diameter;
            AnimationTime = animationtime;
            _fontSize = fontsize;
            if (!String.IsNullOrWhiteSpace(fontWeight))
            {
                // An unrecognised weight name leaves FontWeights.Normal in place and is reported
                // instead of thrown.
                try
                {
                    _fontWeight = (FontWeight)new FontWeightConverter().ConvertFromString(fontWeight);
                }
                catch
                {
                    BugReporter.ReportBug(302, fontWeight);
                }
            }
            FillFactor = fillFactor;
            _center = new Point(center.X - diameter / 2, center.Y - diameter / 2);

            InitializeComponent();
            ImageCanvas = new Canvas
            {
                Width = diameter,
                Height = diameter
            };
            RenderCanvas = new Canvas
            {
                Width = diameter,
                Height = diameter
            };

            // Must follow the field setup above, because the text height is measured from _text,
            // _font and _fontSize.
            GetTextHeight();
            // ConvertToImage lifts this transform while rendering and puts it back afterwards.
            RenderCanvas.LayoutTransform = new TranslateTransform(-diameter, -diameter);
            this.Loaded += RotateControl_Loaded;
        }

        /// <summary>
        /// Same as the previous constructor, but also takes the image-mode flag and sets no layout
        /// transform on RenderCanvas.
        /// </summary>
        public RotateControl(string text, double diameter, double animationtime, double fontsize, string fontWeight, double fillFactor, Point center, bool runAsImage)
        {
            _text = text;
            _diameter = diameter;
            AnimationTime = animationtime;
            _fontSize = fontsize;
            if (!String.IsNullOrWhiteSpace(fontWeight))
            {
                try
                {
                    _fontWeight = (FontWeight)new FontWeightConverter().ConvertFromString(fontWeight);
                }
                catch
                {
                    BugReporter.ReportBug(302, fontWeight);
                }
            }

            FillFactor = fillFactor;
            RunAsImage = runAsImage;
            _center = new Point(center.X - diameter / 2, center.Y - diameter / 2);

            InitializeComponent();
            ImageCanvas = new Canvas
            {
                Width = diameter,
                Height = diameter
            };
            RenderCanvas = new Canvas
            {
                Width = diameter,
                Height = diameter
            };

            GetTextHeight();
            this.Loaded += RotateControl_Loaded;
        }

        private void RotateControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ImageCanvas != null)
                {
                    // Removing first keeps ImageCanvas in RotateCanvas once, as its last child,
                    // when Loaded fires more than once.
                    if (RotateCanvas.Children.Contains(ImageCanvas))
                    {
                        RotateCanvas.Children.Remove(ImageCanvas);
                    }
                    RotateCanvas.Children.Add(ImageCanvas);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(601, ex);
            }
            // Any earlier handler is removed first, so each Loaded leaves exactly one attached.
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            this.Unloaded -= RotateControl_Unloaded;
            this.Unloaded += RotateControl_Unloaded;
        }

        /// <summary>
        /// Detaching here stops a control that left the visual tree from running on every frame;
        /// Loaded attaches it again.
        /// </summary>
        private void RotateControl_Unloaded(object sender, RoutedEventArgs e)
        {
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }

        /// <summary>
        /// Measures the whole text once and keeps its baseline, which serves as the text height for
        /// padding and placement.
        /// </summary>
        private void GetTextHeight()
        {
            _formattedText = GetFormattedText(_text, _font.ToString(), TextSize);
            _textHeight = _formattedText.Baseline;
        }

        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (_allowRotate)
            {
                // One-off setup: runs on the first frame after loading and again after an
                // image-mode text change.
                if (_firstRun)
                {
                    if (!_textChanged)
                    {
                        // Pads both canvases by the text height on each side so letters standing
                        // outside the circle are not clipped.
                        ImageCanvas.Width = ImageCanvas.Width + _textHeight * 2;
                        ImageCanvas.Height = ImageCanvas.Height + _textHeight * 2;
                        RenderCanvas.Width = RenderCanvas.Width + _textHeight * 2;
                        RenderCanvas.Height = RenderCanvas.Height + _textHeight * 2;
                        CreateTextCircle();

                    }
                    _firstRun = false;
                    if (RunAsImage)
                    {
                        // The image is D + 2b wide, so placing it b left of the stored corner puts
                        // its middle on the point given to Center. Example: D 200, b 15, Center
                        // set to (300, 300): left is 185, width 230, middle at 300.
                        Canvas.SetLeft(_rcImage, (Center.X - (_formattedText.Baseline)));
                        Canvas.SetTop(_rcImage, (Center.Y - (_formattedText.Baseline)));
                        // Both canvases are emptied so only the flattened image is shown.
                        ImageCanvas.Children.Clear();
                        RenderCanvas.Children.Clear();
                        ImageCanvas.Children.Add(_rcImage);
                        if (Centered)
                        {
                            // Example: text covering a quarter of the ring gives a 45° shift, so
                            // Orientation 90 becomes 45 and the text's middle lands at 90; on a
                            // later rebuild the old 45 is added back first.
                            Orientation = Orientation + _centeredShift - (180 * _relTextWidth);
                            _centeredShift = 180 * _relTextWidth;
                        }
                        // The pivot is the image's middle, which is also the circle's middle.
                        _rcImage.RenderTransform = new RotateTransform(Orientation, _rcImage.Height / 2, _rcImage.Width / 2);
                        if (Shadow)
                        {
                            // Zero depth puts the shadow directly behind the letters, so it shows
                            // as a glow around them.
                            var effect = new System.Windows.Media.Effects.DropShadowEffect { Color = ShadowColor, ShadowDepth = 0, Direction = 0, Opacity = 1 };
                            _rcImage.Effect = effect;
                        }
                    }

                    // A static ring needs no more frames, so the handler detaches itself.
                    if (AnimationTime == 0)
                    {
                        CompositionTarget.Rendering -= CompositionTarget_Rendering;
                    }
                }
                else
                {
                    // no animation
                    if (AnimationTime == 0)
                    {
                        return;
                    }

                    if (RunAsImage)
                    {
                        Canvas.SetLeft(_rcImage, (Center.X - (_formattedText.Baseline)));
                        Canvas.SetTop(_rcImage, (Center.Y - (_formattedText.Baseline)));

                        var args = e as RenderingEventArgs;
                        // The first animated frame fixes the time origin.
                        if (!_lastTime.HasValue) { _lastTime = args.RenderingTime; }
                        var delta = args.RenderingTime - _lastTime.Value;
                        // Example: AnimationTime 10000, offset 2500 and 5000 ms elapsed give phase
                        // 0.75, so 270° is added, or subtracted when _rotationleft is -1.
                        var phase = (AnimationOffset + delta.TotalMilliseconds) / AnimationTime;
                        // Only the RotateTransform set in the first-frame setup is updated, so no
                        // new transform is allocated per frame.
                        if (_rcImage.RenderTransform.GetType() == typeof(RotateTransform))
                        {
                            ((RotateTransform)_rcImage.RenderTransform).Angle = Orientation + _rotationleft * (360.0 * (phase % 1.0));
                        }
                    }
                    else
                    {
                        RotateTextBlocks(e);
                    }
                }
            }
        }

        /// <summary>
        /// Repositions every TextBlock for the current phase. Widths come from ActualWidth, so they
        /// are zero until WPF has laid the blocks out.
        /// </summary>
        private void RotateTextBlocks(EventArgs e)
        {
            var args = e as RenderingEventArgs;
            if (!_lastTime.HasValue) { _lastTime = args.RenderingTime; }
            var delta = args.RenderingTime - _lastTime.Value;

            // Counts outline copies too, since AddText puts every copy in _textList.
            double amoutOfLetters = _textList.Count;
            double textLength = 0;
            double maxHeight = 0;
            for (int i = 0; i < amoutOfLetters; i++)
            {
                TextBlock tb = _textList[i];
                textLength = textLength + tb.ActualWidth;
                maxHeight = _formattedText.Baseline;
            }
            // Arc the text occupies is the circumference times _relTextSize; the gap per block is
            // what remains after the widths, split evenly.
            double totalSpaceInCentimetres = Math.PI * CircleDiameter * _relTextSize;
            double spaceBetween = (totalSpaceInCentimetres - textLength) / amoutOfLetters;
            double spaceTaken = 0;

            for (int i = 0; i < amoutOfLetters; i++)
            {
                TextBlock tb = _textList[i];

                // Equal-width mode ignores measured widths: block i sits at angle
                // i·2π·_relTextSize/count plus the phase, on a radius half a font size outside the
                // circle, and is turned 90° more; this branch does not apply _rotationleft.
                if (CharWidthIsEqual)
                {
                    Canvas.SetLeft(tb, ((CircleDiameter / 2 + tb.FontSize / 2) * Math.Cos((double)i * Math.PI * 2 / amoutOfLetters / (1 / _relTextSize) + (AnimationOffset + delta.TotalMilliseconds) * Math.PI * 2 / AnimationTime) + CircleDiameter / 2 + tb.FontSize / 2) + Center.X);
                    Canvas.SetTop(tb, ((CircleDiameter / 2 + tb.FontSize / 2) * Math.Sin((double)i * Math.PI * 2 / amoutOfLetters / (1 / _relTextSize) + (AnimationOffset + delta.TotalMilliseconds) * Math.PI * 2 / AnimationTime) + CircleDiameter / 2 + tb.FontSize / 2) + Center.Y);
                    tb.RenderTransform = new RotateTransform(((360.0 / amoutOfLetters / (1 / _relTextSize))) * i + 90 + 360 * (((AnimationOffset + delta.TotalMilliseconds) / AnimationTime) % 1.0), tb.FontSize / 2, tb.FontSize / 2);
                }
                else
                {
                    // spaceTaken times _relTextSize over the text's arc gives the position as a
                    // share of the full circle; the angle adds half the block's own width so it
                    // points at the block's middle.
                    double relSpaceTaken = spaceTaken * _relTextSize / totalSpaceInCentimetres;
                    double relPhase = (AnimationOffset + delta.TotalMilliseconds) / AnimationTime;
                    // Every block is placed at the top of the circle and moved only by rotating
                    // about the circle's middle, CircleDiameter/2 + maxHeight below its top edge.
                    Canvas.SetLeft(tb, (Center.X + ((CircleDiameter / 2) - (tb.ActualWidth / 2))));
                    Canvas.SetTop(tb, (Center.Y - maxHeight));

                    // Reuses an existing RotateTransform; otherwise one is created once and reused
                    // on later frames.
                    if (tb.RenderTransform.GetType() == typeof(RotateTransform))
                    {
                        ((RotateTransform)tb.RenderTransform).Angle = (360.0 * (relSpaceTaken + tb.ActualWidth * 0.5 / totalSpaceInCentimetres)) + _rotationleft * (360.0 * (relPhase % 1.0));
                        ((RotateTransform)tb.RenderTransform).CenterX = tb.ActualWidth / 2;
                        ((RotateTransform)tb.RenderTransform).CenterY = CircleDiameter / 2 + maxHeight;
                    }
                    else
                    {
                        tb.RenderTransform = new RotateTransform();
                        ((RotateTransform)tb.RenderTransform).Angle = ((360.0 * (relSpaceTaken + tb.ActualWidth * 0.5 / totalSpaceInCentimetres)) + _rotationleft * (360.0 * (relPhase % 1.0)));
                        ((RotateTransform)tb.RenderTransform).CenterX = tb.ActualWidth / 2;
                        ((RotateTransform)tb.RenderTransform).CenterY = CircleDiameter / 2 + maxHeight;
                    }
                    spaceTaken = spaceTaken + tb.ActualWidth + spaceBetween;
                }
            }
        }

        /// <summary>
        /// Outline copies are added first so the main text, added last, is painted on top.
        /// </summary>
        private void CreateTextCircle()
        {
            if (OutlineSize > 0)
            {
                // Offsets run in whole steps from -OutlineSize up to but not including
                // OutlineSize, kept only inside the disc. Example: OutlineSize 1 tries (-1,-1),
                // (-1,0), (0,-1) and (0,0) and keeps all but the first, whose distance is about
                // 1.41.
                for (double x = -OutlineSize; x < OutlineSize; x++)
                {
                    for (double y = -OutlineSize; y < OutlineSize; y++)
                    {
                        if (Math.Sqrt(x * x + y * y) <= OutlineSize)
                        {
                            AddText(x, y, _outlineColor);
                        }
                    }
                }
            }
            AddText(0, 0, _color);
        }

        /// <summary>
        /// Creates one TextBlock per character in the given brush, offset by (xx, yy), and turns
        /// each about the circle's middle so the letters follow the ring. In image mode the render
        /// canvas is flattened after every call, so the last call's bitmap holds every copy.
        /// </summary>
        private void AddText(double xx, double yy, Brush col)
        {
            var toAddBlocks = new List<TextBlock>();
            _relTextSize = _text.Length / FillFactor;
            double totalWidthInCentimetres = 0.0;
            for (int i = 0; i < _text.Length; i++)
            {
                var letter = _text[i];
                var textblock = new TextBlock
                {
                    FontFamily = _font,
                    FontSize = _fontSize,
                    FontWeight = _fontWeight,
                    Foreground = col,
                    Text = letter.ToString()
                };

                var renderText = GetFormattedText(textblock);
                toAddBlocks.Add(textblock);
                // Sum of every letter's advance width, trailing spaces included, used to share the
                // leftover circumference out as gaps.
                totalWidthInCentimetres = totalWidthInCentimetres + renderText.WidthIncludingTrailingWhitespace;

                if (RunAsImage)
                {
                    RenderCanvas.Children.Add(textblock);
                }
                else
                {
                    ImageCanvas.Children.Add(textblock);
                    _textList.Add(textblock);
                }
            }
            // Layout is computed only when _secondRun is false. The Text setter clears it again
            // for image mode and for text that does not rotate, so only text changes of rotating
            // non-image text skip this.
            if (!_secondRun)
            {
                double spaceTaken = 0;
                double totalSpaceInCentimetres = Math.PI * CircleDiameter;
                // Gap per letter is the leftover circumference divided by FillFactor. Example:
                // diameter 100 gives about 314.16; letters totalling 50 with FillFactor 20 give
                // gaps of about 13.21.
                double spaceBetween = (totalSpaceInCentimetres - totalWidthInCentimetres) / FillFactor;

                for (int i = 0; i < toAddBlocks.Count; i++)
                {
                    TextBlock tb = toAddBlocks[i];
                    var renderText = GetFormattedText(tb);
                    double widthAdjustment = renderText.WidthIncludingTrailingWhitespace;
                    double widthAdjustment2 = _formattedText.Baseline;
                    // Centres the letter on the top of the circle, shifted by the baseline because
                    // the canvas is padded by that much on the left.
                    Canvas.SetLeft(tb, CircleDiameter / 2 - widthAdjustment / 2 + widthAdjustment2 + xx);
                    Canvas.SetTop(tb, yy);
                    // Advancing half a step before and half after makes each angle point at the
                    // letter's middle. Example: a first letter 10 wide with gap 13.21 sits at 11.6
                    // units, about 13.3° on a 314.16 ring.
                    spaceTaken = spaceTaken + (widthAdjustment + spaceBetween) / 2;
                    // The pivot lies half the diameter plus the letter's baseline below the
                    // letter's top, which is the circle's middle.
                    var rotateTransform = new RotateTransform
                    {
                        CenterX = widthAdjustment / 2,
                        CenterY = CircleDiameter / 2 + renderText.Baseline,
                        Angle = 360.0 * spaceTaken / totalSpaceInCentimetres
                    };
                    tb.RenderTransform = rotateTransform;
                    spaceTaken = spaceTaken + (widthAdjustment + spaceBetween) / 2;
                }

                // The final spaceTaken is the text's whole arc, gaps included; its share of the
                // circumference drives Centered.
                _textWidth = spaceTaken;
                _relTextWidth = _textWidth / totalSpaceInCentimetres;
            }
            if (RunAsImage)
            {
                ConvertToImage(RenderCanvas);
            }
        }

        private FormattedText GetFormattedText(TextBlock tb)
        {
            return GetFormattedText(tb.Text, tb.FontFamily.ToString(), tb.FontSize);
        }

        /// <summary>
        /// Measures with an en-US culture, left-to-right flow and the ppd scale; the brush does not
        /// affect the measurements.
        /// </summary>
        private FormattedText GetFormattedText(string txt, string fontfamily, double fontsize)
        {
            var renderText = new FormattedText(
                  txt,
                  CultureInfo.GetCultureInfo("en-us"),
                  System.Windows.FlowDirection.LeftToRight,
                  new Typeface(fontfamily),
                      fontsize,
                      System.Windows.Media.Brushes.Black,
                      ppd);
            return renderText;
        }

        /// <summary>
        /// Flattens a canvas into a 96-dpi bitmap kept in _rcImage. The layout transform is lifted
        /// so the canvas renders at its own size and origin, and sizes are truncated to whole
        /// pixels, so a width of 230.6 gives a 230-pixel bitmap.
        /// </summary>
        public void ConvertToImage(Canvas surface)
        {
            Transform transform = surface.LayoutTransform;
            surface.LayoutTransform = null;

            // Measure and Arrange give the canvas and its children a layout at its set size before
            // rendering, even when no layout pass has run.
            Size size = new Size(surface.Width, surface.Height);
            surface.Measure(size);
            surface.Arrange(new Rect(size));

            RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96d, 96d, PixelFormats.Pbgra32);
            renderBitmap.Render(surface);

            _rcImage = new Image
            {
                Source = renderBitmap,
                Width = size.Width,
                Height = size.Height
            };
            surface.LayoutTransform = transform;
            // The collect, wait, collect sequence also reclaims objects whose finalizers ran in
            // between.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Releases the content and stops rotation; afterwards ImageCanvas, _textList and _text are
        /// null, so members that use them, such as the Text setter, would dereference null.
        /// </summary>
        public void Clear()
        {
            _rcImage = null;
            _textList = null;
            ImageCanvas.Children.Clear();
            ImageCanvas = null;

            _text = null;

            AnimationTime = 0.0;
            AnimationOffset = 0.0;

            _formattedText = null;
            _fontSize = 0.0;
            _font = null;
            // Detaching the frame handler keeps later frames from reading the nulled fields.
            StopRotating();
        }

        public void StopRotating()
        {
            _allowRotate = false;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }

        /// <summary>
        /// Sets the flag before attaching so the handler does work on the very next frame.
        /// </summary>
        public void StartRotating()
        {
            _allowRotate = true;
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        /// <summary>
        /// Changes the text through a fadeout fadein css style
        /// </summary>
        public void ChangeTextThroughFade(string newText, double fadeoutduration, double fadeinduration, double endopacity)
        {
            // Fades to zero, swaps the text, fades back to endopacity, then runs queued entries,
            // all with this one animation object.
            _isAnimating = true;
            var opacityChange = new DoubleAnimation
            {
                From = Opacity,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(fadeoutduration),
                FillBehavior = FillBehavior.HoldEnd
            };

            // Completed fires after every run of the shared animation, and the current Opacity
            // shows which phase just ended; this works because HoldEnd keeps the final value.
            opacityChange.Completed += delegate (object send, EventArgs ea)
            {
                if (Opacity == 0)
                {
                    // The text is swapped while the control is invisible.
                    this.Text = newText;
                    opacityChange.BeginTime = TimeSpan.FromMilliseconds(0);
                    opacityChange.From = 0;
                    opacityChange.To = endopacity;
                    opacityChange.Duration = TimeSpan.FromMilliseconds(fadeinduration);
                    BeginAnimation(OpacityProperty, opacityChange);
                }

                if (Opacity == endopacity)
                {
                    if (_changeTextThroughFadeQueue.Count == 0)
                    {
                        _isAnimating = false;
                        opacityChange = null;
                    }
                    else
                    {
                        // newText is captured by this handler, so assigning it below picks the
                        // text shown after the next fade-out.
                        KeyValuePair<string, double> textandtime = _changeTextThroughFadeQueue.Dequeue();
                        if (_loopTextFade)
                        {
                            _changeTextThroughFadeQueue.Enqueue(textandtime);
                        }
                        // The entry's wait becomes a delay before the fade-out; queued entries
                        // reuse the durations and end opacity given to the call that started the
                        // chain.
                        opacityChange.BeginTime = TimeSpan.FromMilliseconds(textandtime.Value);
                        newText = textandtime.Key;
                        opacityChange.From = endopacity;
                        opacityChange.To = 0;
                        BeginAnimation(OpacityProperty, opacityChange);
                    }
                }
            };
            this.BeginAnimation(OpacityProperty, opacityChange);
        }

        /// <summary>
        /// Starts the change at once when idle, or appends it while a fade runs. With looping on,
        /// even the first text joins the queue so it comes round again; its wait is not used for
        /// that first run.
        /// </summary>
        public void ChangeTextThroughFadeQueue(string newText, double fadeoutduration, double fadeinduration, double waittime, double endopacity)
        {
            if (_isAnimating)
            {
                _changeTextThroughFadeQueue.Enqueue(new KeyValuePair<string, double>(newText, waittime));
            }
            else
            {
                if (_loopTextFade)
                {
                    _changeTextThroughFadeQueue.Enqueue(new KeyValuePair<string, double>(newText, waittime));
                }
                ChangeTextThroughFade(newText, fadeoutduration, fadeinduration, endopacity);
            }
        }

        /// <summary>
        /// Reads back the circle's top-left corner, not the point that was set; setting it also
        /// moves the image with the same placement as the first-frame setup.
        /// </summary>
        public Point Center
        {
            get { return _center; }
            set
            {
                _center = new Point(value.X - (CircleDiameter / 2), value.Y - (CircleDiameter / 2));
                if (_rcImage != null)
                {
                    Canvas.SetLeft(_rcImage, (Center.X - (_formattedText.Baseline)));
                    Canvas.SetTop(_rcImage, (Center.Y - (_formattedText.Baseline)));
                }
            }
        }

        public bool LoopTextFade
        {
            get { return _loopTextFade; }
            set
            {
                // Turning looping off drops every pending entry, including ones queued while not
                // looping.
                if (!value)
                {
                    _changeTextThroughFadeQueue.Clear();
                }
                _loopTextFade = value;
            }
        }

        public bool RotationLeft
        {
            // True for sign 1, which makes the animated angle grow each frame; WPF draws growing
            // angles clockwise.
            get { return _rotationleft == 1 ? true : false; }
            set
            {
                if (value)
                {
                    _rotationleft = 1;
                }
                else
                {
                    _rotationleft = -1;
                }
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                // All existing blocks are dropped and the letters rebuilt from scratch for the new
                // text.
                _textList.Clear();
                ImageCanvas.Children.Clear();
                RenderCanvas.Children.Clear();

                // Layout is skipped only while the frame handler places the letters itself
                // (rotating, not as image). In image mode layout is recomputed and _firstRun makes
                // the next frame rebuild the image.
                _secondRun = AnimationTime != 0 && _allowRotate;
                _text = value;
                if (RunAsImage)
                {
                    _secondRun = false;
                    _textChanged = true;
                }
                CreateTextCircle();
                if (RunAsImage)
                {
                    _firstRun = true;
                }
            }
        }

        public string TextFont
        {
            get { return _font.Source; }
            set
            {
                _font = new FontFamily(value);
                // Only later builds use the new font or size; RenderText repaints existing blocks
                // without changing them.
                RenderText();
            }
        }

        public double TextSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                RenderText();
            }
        }

        public Brush TextColor
        {
            get { return _color; }
            set
            {
                _color = value;
                RenderText();
            }
        }

        /// <summary>
        /// Repaints per-frame blocks with the text colour and re-flattens RenderCanvas; does
        /// nothing when _textList is empty, as in image mode, because AddText fills it only when
        /// RunAsImage is false.
        /// </summary>
        private void RenderText()
        {
            if (_textList.Count != 0)
            {
                for (int i = 0; i < _textList.Count; i++)
                {
                    TextBlock tb = _textList[i];
                    tb.Foreground = _color;
                }
                ConvertToImage(RenderCanvas);
            }
        }

        /// <summary>
        /// Only ImageCanvas is resized; RenderCanvas and _center keep their earlier size and
        /// position.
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

        /// <summary>
        /// Returns the width and height of this control. Depends on the width of the text, size but also outlines.
        /// </summary>
        public double Size
        {
            // Example: diameter 200 and baseline 15 read 230 before the first frame pads
            // RenderCanvas.
            get
            {
                return RenderCanvas.Width + _textHeight * 2;
            }
        }


        public Brush OutlineColor
        {
            get
            {
                return _outlineColor;
            }
            set
            {
                _outlineColor = value;
                // Existing blocks are repainted with TextColor, not the outline brush; the new
                // outline brush reaches copies only when CreateTextCircle next builds them.
                if (_textList.Count != 0)
                {
                    for (int i = 0; i < _textList.Count; i++)
                    {
                        TextBlock tb = _textList[i];
                        tb.Foreground = _color;
                    }
                    ConvertToImage(RenderCanvas);
                }
            }
        }
    }
}
