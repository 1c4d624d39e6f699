/*
 * Represents one stack tile on the wheel. Teken builds a canvas holding a touchable background
 * image and a content image, Vul later supplies their bitmaps, and SetCenter places the canvas on
 * a circle around the wheel midpoint. A touch on the background is passed to the owning
 * WielManager with this clip's Index, and Vernietig cleans up the fader and removes the images.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Obraro
{
    public class Clip : IWisbaar
    {
        private const double mcStapelContentMargeRel = 0.1;
        
        public WielManager Wiel;
        private Canvas _cnvBasis;
        private TouchImage _imgBack;
        private Image _imgContent;
        private ImageFader _fader;

        public DefWiel Definition { get; private set; }
        public int Index { get; private set; }

        public Clip(WielManager parent, DefWiel def, int stapelIndex)
        {
            Wiel = parent;
            Definition = def;
            Index = stapelIndex;
        }

        public void Vernietig()
        {
            _fader = _fader.RuimOp();
            Wiel = null;
            Definition = null;
            Lib.Controls.Remove(_imgContent);
            Lib.Controls.Remove(_cnvBasis);
            Lib.Controls.Remove(_imgBack);
        }

        public Canvas Ctrl { get { return _cnvBasis; } }

        public void Teken(Canvas laag)
        {
            double totaleBreedte = Definition.Stapels.Breedte;
            double totaleHoogte = Definition.Stapels.Hoogte;
            _cnvBasis = new Canvas() { Width = totaleBreedte, Height = totaleHoogte };
            _imgBack = new TouchImage(this) { Width = totaleBreedte, Height = totaleHoogte, Stretch = Stretch.Fill };
            _imgContent = new Image()
            {
                Width = Definition.Stapels.Content.Breedte,
                Height = Definition.Stapels.Content.Hoogte,
                Stretch = Stretch.Uniform
            };

            // The background fills the canvas, so its centre is half the stack width and height;
            // the content keeps its own size and the centre given by the definition.
            Lib.Controls.SetCenter(_imgBack, new Point(totaleBreedte / 2, totaleHoogte / 2));
            Lib.Controls.SetCenter(_imgContent, Definition.Stapels.Content.Center);

            _imgBack.IsHitTestVisible = true;
            _imgBack.OnwijsActivated += _imgBack_ObraroActivated;
            // Content ignores hit testing so touches fall through to the background image, which
            // carries the activation handler.
            _imgContent.IsHitTestVisible = false;

            Panel.SetZIndex(_cnvBasis, 1);
            _cnvBasis.Children.Add(_imgBack);
            _cnvBasis.Children.Add(_imgContent);
            laag.Children.Add(_cnvBasis);
        }

        /// <summary>
        /// The clip is recovered from the touch image's context, and its Index tells the wheel
        /// which stack was touched.
        /// </summary>
        void _imgBack_ObraroActivated(object sender, TouchImageEventArgs e)
        {
            var context = TouchImage.GetContext<Clip>(sender);
            if (context != null)
                context.Wiel.HandleClipTouch(context.Index);
        }

        /// <summary>
        /// Both images are checked for null, so calling this before Teken leaves them untouched;
        /// the running fader is cleaned up and replaced, so only the newest fade is kept.
        /// </summary>
        public void Vul(BitmapSource bmpBack, BitmapSource bmpContent, double opacity)
        {
            if (_imgBack != null)
                _imgBack.Source = bmpBack;

            if (_imgContent != null)
            {
                _fader = _fader.RuimOp();
                _fader = ImageFader.Start(_imgContent, bmpContent, opacity, 0, 0.15);
            }
        }

        public void SetCenter(Point wielMidden, double straal, double hoek)
        {
            SetCenter(Ctrl, wielMidden, straal, hoek);
        }

        /// <summary>
        /// Rotates the point straal below the origin by hoek degrees and shifts it to the wheel
        /// midpoint: hoek 0 puts the element straight below the midpoint, hoek 180 straight above
        /// it.
        /// </summary>
        public static void SetCenter(FrameworkElement element, Point wielMidden, double straal, double hoek)
        {
            Transform rTransform = new RotateTransform() { Angle = hoek };
            Point p = rTransform.Transform(new Point(0, straal));
            p.X += wielMidden.X;
            p.Y += wielMidden.Y;
            Lib.Controls.SetCenter(element, p);
        }

        /// <summary>
        /// Integer arithmetic: index 0 of 8 gives 360 / 8 = 45 degrees, index 2 of 7 gives 1080 / 7
        /// = 154 after truncation, and the last index always gives 360.
        /// </summary>
        public static double GetHoekFromIndex(int index, int aantal) { return ((index + 1) * 360) / aantal; }
    }
}
