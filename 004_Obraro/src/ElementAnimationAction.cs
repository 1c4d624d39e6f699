/*
 * Animates an element linearly from the state it has when the action starts toward optional end
 * values for center, size, rotation and opacity. Only the properties whose End value is set are
 * changed. StartAction reads the start values, computes the deltas and sets the flags, and then
 * the base class drives ProcessValue from 0 to 1. The constructor makes sure the element has a
 * RotateTransform so rotation can work.
 */
namespace Obraro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ElementAnimationAction : ActionItem
    {
        /// <summary>
        /// Leave these null to keep that property untouched. Set them before StartAction, because
        /// it reads them only then.
        /// </summary>
        public Point? EndCenter = null;
        public double? EndWidth = null;
        public double? EndHeight = null;
        public double? EndOrientation = null;
        public double? EndOpacity = null;

        private Point _startCenter;
        private double _startWidth;
        private double _startHeight;
        private double _startOrientation;
        private double _startOpacity;

        private Vector _centerDelta = new Vector(0, 0);
        private double _widthDelta = 0;
        private double _heightDelta = 0;
        private double _orientationDelta = 0;
        private double _opacityDelta = 0;

        private bool _doRotate = true;
        private bool _doTranslate = true;
        private bool _doScale = true;
        private bool _doFade = true; 

        private FrameworkElement _element = null;

        public ElementAnimationAction(FrameworkElement element)
        {
            _element = element;
            // Test of er een RenderTransform is ..
            if (_element.RenderTransform as RotateTransform == null)
            {
                // .. en zo niet, zet een rotatie om het midden.
                _element.RenderTransform = new RotateTransform(0, 0.5 * _element.Width, 0.5 * _element.Height);
            }
        }

        public override void StartAction(double klokSecPart)
        {
            // Start values are read here rather than in the constructor, so the animation begins
            // from whatever state the element has at start, including changes made by earlier
            // actions.
            _startCenter = GetCenter();
            _startWidth = _element.Width;
            _startHeight = _element.Height;
            _startOrientation = GetOrientation();
            _startOpacity = _element.Opacity;
            // A delta is computed only when its End value is set; otherwise it keeps its earlier
            // value, which is 0 at first.
            if (EndCenter.HasValue)
            {
                _centerDelta = Point.Subtract(EndCenter.Value, _startCenter);
            }
            if (EndWidth.HasValue)
            {
                _widthDelta = EndWidth.Value - _startWidth;
            }
            if (EndHeight.HasValue)
            {
                _heightDelta = EndHeight.Value - _startHeight;
            }
            if (EndOrientation.HasValue)
            {
                _orientationDelta = EndOrientation.Value - _startOrientation;
            }
            if (EndOpacity.HasValue)
            {
                // Example: opacity 0.8 with EndOpacity 0 gives a delta of -0.8, so at value 0.5
                // the opacity is 0.4.
                _opacityDelta = EndOpacity.Value - _startOpacity;
            }

            _doRotate = EndOrientation.HasValue;
            // Scaling needs both EndWidth and EndHeight. If only one is set, its delta is computed
            // but never applied.
            _doScale = EndWidth.HasValue && EndHeight.HasValue;
            _doFade = EndOpacity.HasValue;
            _doTranslate = EndCenter.HasValue;

            // Called last, so the start values are already captured before the base class resets
            // the progress.
            base.StartAction(klokSecPart);
        }

        protected override void ProcessValue(double value)
        {
            if (_element != null)
            {
                if (_doScale)
                {
                    // Resizing happens before the center is set, because SetCenter uses the new
                    // size to keep the element's middle on the interpolated path.
                    _element.Width = _startWidth + value * _widthDelta;
                    _element.Height = _startHeight + value * _heightDelta;
                }
                RotateTransform rt = _element.RenderTransform as RotateTransform;
                if (rt != null)
                {
                    // The pivot is moved to the middle of the current size on every call, even
                    // when scaling is off.
                    rt.CenterX = 0.5 * _element.Width;
                    rt.CenterY = 0.5 * _element.Height;
                }

                if (_doTranslate)
                {
                    // Example: start (100,100), end (200,50) and value 0.5 give (150,75).
                    SetCenter(Point.Add(_startCenter, Vector.Multiply(value, _centerDelta)));
                }
                if (_doRotate)
                {
                    // The rotation is a plain difference in degrees: from 350 to 10 it turns -340,
                    // not +20.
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
            // The element is cleared before the base Close, so ProcessValue does nothing from then
            // on.
            _element = null;
            base.Close();
        }

        // Handige private functies
        private double GetOrientation()
        {
            double result = 0;
            RotateTransform rt = _element.RenderTransform as RotateTransform;
            if (rt != null)
            {
                result = rt.Angle;
            }
            return result;
        }

        private void SetOrientation(double value)
        {
            RotateTransform rt = _element.RenderTransform as RotateTransform;
            if (rt != null)
            {
                rt.Angle = value;
            }
        }

        private Point GetCenter()
        {
            return new Point((Canvas.GetLeft(_element) + (0.5 * _element.Width)), (Canvas.GetTop(_element) + (0.5 * _element.Height)));
        }

        private void SetCenter(Point value)
        {
            // Uses the current size, like GetCenter, so the two stay inverses of each other.
            Canvas.SetLeft(_element, value.X - (0.5 * _element.Width));
            Canvas.SetTop(_element, value.Y - (0.5 * _element.Height));
        }

    }
}
