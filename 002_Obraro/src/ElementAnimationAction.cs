using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obraro
{
    /// <summary>
    /// Linearly interpolates centre, size, rotation and opacity from the values read at StartAction
    /// to whichever End values are set.
    /// </summary>
    public class ElementAnimationAction : ActionItem
    {
        // private backingfields, zodat deze tijdens de actie niet meer kunnen worden gewijzigd
        private Point _startCenter;
        private double _startWidth;
        private double _startHeight;
        private double _startOrientation;
        private double _startOpacity;
        private FrameworkElement _element = null;

        // de eindwaarden moeten van buiten de klasse worden ingevuld als ze gebruikt moeten worden")
        // straks kijken of deze waarden ook op pseudo constant kunnen worden gezet, de aanwezigheid van deze waarden wordt getest met de .HasValue flag")
        public Point? EndCenter = null;
        public double? EndWidth = null;
        public double? EndHeight = null;
        public double? EndOrientation = null;
        public double? EndOpacity = null;

        private Vector _centerDelta = new Vector(0.0, 0.0);
        private double _widthDelta = 0.0;
        private double _heightDelta = 0.0;
        private double _orientationDelta = 0.0;
        private double _opacityDelta = 0.0;

        private bool _doRotate = true;
        private bool _doTranslate = true;
        private bool _doScale = true;
        private bool _doFade = true;
        public ElementAnimationAction(FrameworkElement element) : base()
        {
            _element = element;
            // Any other RenderTransform is replaced by a RotateTransform around the element's
            // middle. Width and Height must be set for that middle to be a number.
            if (_element.RenderTransform as RotateTransform == null)
            {
                _element.RenderTransform = new RotateTransform(0.0, 0.5 * _element.Width, 0.5 * _element.Height);
            }
        }
        public override void StartAction(double klokSecPart)
        { // voor dat de resource pakket wordt gestart, eerst een paar dingen wordenitgevoerd
            // huidige waarden van de bron opslaan. De eindwaarden per aroment doorgeven");
            _startCenter = GetCenter();
            _startWidth = _element.Width;
            _startHeight = _element.Height;
            _startOrientation = GetOrientation();
            _startOpacity = _element.Opacity;

            // verschil tussen de start en de eindwaarde alvast uitrekenen, dit kost namelijk tijd bij de updates");
            if (EndCenter.HasValue)
                _centerDelta = Point.Subtract(EndCenter.Value, _startCenter);
            if (EndWidth.HasValue)
                _widthDelta = EndWidth.Value - _startWidth;
            if (EndHeight.HasValue)
                _heightDelta = EndHeight.Value - _startHeight;
            if (EndOrientation.HasValue)
                _orientationDelta = EndOrientation.Value - _startOrientation;
            if (EndOpacity.HasValue)
                _opacityDelta = EndOpacity.Value - _startOpacity;

            // als er geen eindwaarde is ingevuld, dan moet er niet op terug worden gekeken");
            _doRotate = EndOrientation.HasValue;
            // Scaling requires both EndWidth and EndHeight. Setting only one of them leaves the
            // size unchanged.
            _doScale = EndWidth.HasValue && EndHeight.HasValue;
            _doFade = EndOpacity.HasValue;
            _doTranslate = EndCenter.HasValue;

            // nu wordt de klok gestart. zodat de tikken elkaar kunnen opvolgen");
            base.StartAction(klokSecPart);
        }
        protected override void ProcessValue(double value)
        {
            if (_element != null)
            {
                // eerst de aanwijzer afmetingen wijzigen, omdat anders verspringen van de center niet goed kan ");
                if (_doScale)
                {
                    // Example: width 40 to 60 at value 0.5 gives 50.
                    _element.Width = _startWidth + value * _widthDelta;
                    _element.Height = _startHeight + value * _heightDelta;
                }

                // ook transform mee passen");
                var transform = _element.RenderTransform as RotateTransform;
                if (transform != null)
                {
                    // The rotation centre follows the new size so the element keeps turning about
                    // its middle.
                    transform.CenterX = 0.5 * _element.Width;
                    transform.CenterY = 0.5 * _element.Height;
                }
                if (_doTranslate)
                {
                    // SetCenter uses the just-scaled Width. Example: centre x 100 and width 60
                    // gives Left 70, where the old width 40 would give 80.
                    SetCenter(Point.Add(_startCenter, Vector.Multiply(value, _centerDelta)));
                }

                if (_doRotate)
                {
                    // Degrees, for example 0 to 360 at value 0.25 gives 90.
                    SetOrientation(_startOrientation + value * _orientationDelta);
                }
                if (_doFade)
                {
                    _element.Opacity = _startOpacity + value * _opacityDelta;
                }
            }
        }
        public override void Close()
        {
            _element = null;
            base.Close();
        }

        private double GetOrientation()
        {
            double Orientation = 0;
            var transform = _element.RenderTransform as RotateTransform;
            if (transform != null)
            {
                Orientation = transform.Angle;
            }
            return Orientation;
        }
        private void SetOrientation(double value)
        {
            var transform = _element.RenderTransform as RotateTransform;
            if (transform != null)
            {
                transform.Angle = value;
            }
        }
        private Point GetCenter()
        {
            return new Point(Canvas.GetLeft(_element) + 0.5 * _element.Width, Canvas.GetTop(_element) + 0.5 * _element.Height);
        }
        private void SetCenter(Point value)
        {
            Canvas.SetLeft(_element, value.X - 0.5 * _element.Width);
            Canvas.SetTop(_element, value.Y - 0.5 * _element.Height);
        }
    }
}
