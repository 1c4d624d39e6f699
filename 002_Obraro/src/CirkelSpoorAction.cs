/*
 * Moves a pointer element around a circle as the shared tick clock advances, and at every fixed
 * angular step along the way raises a callback carrying the element's pose, size and opacity, so
 * the receiver can place a trail mark there. CirkelSpoorAction relies on ActionItem to turn ticks
 * into a progress value from 0 to 1 and to call ProcessValue, and SpoorEventArgs is the data
 * handed to the callback. The last angle that produced a callback is kept between ticks, so each
 * step fires once even when one tick covers several steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Obraro
{
    // dit event wordt opgeroepen als er een nieuwe GlowAction moet worden gemaakt
    public class SpoorEventArgs : EventArgs
    {
        public readonly Point CenterAanwijzer;
        public readonly double OrientationAanwijzer;
        public readonly double WidthAanwijzer;
        public readonly double HeightAanwijzer;
        public readonly double OpacityAanwijzer;

        public SpoorEventArgs(Point center, double orientation, double width, double height, double opacity)
        {
            CenterAanwijzer = center;
            OrientationAanwijzer = orientation;
            WidthAanwijzer = width;
            HeightAanwijzer = height;
            OpacityAanwijzer = opacity;
        }
    }


    /// <summary>
    /// One progress run from 0 to 1 makes a full turn of 2π radians, starting at startHoek.
    /// </summary>
    public class CirkelSpoorAction : ActionItem
    {
        // soort animatie waarbij een aanwijzer in een cirkel wordt bewogen, terwijl deze soorten eenlichtgevende aanwijzers oproepen
        public FrameworkElement Element { get; private set; }

        private EventHandler<SpoorEventArgs> _createSpoorAction = null;

        private double _size = 0;
        private double _straal = 0;
        private Point _spoorCenter;
        private double _startHoek = 0;
        /// <summary>
        /// Angular spacing between trail callbacks, set once in the constructor from
        /// AantalSpoorActies. With 0 it becomes positive infinity, so the loop in ProcessValue
        /// never fires.
        /// </summary>
        private double _deltaHoek;
        /// <summary>
        /// Angle of the most recent trail callback. It starts at startHoek and is only advanced by
        /// ProcessValue.
        /// </summary>
        private double _lastSpoorHoek;

        public CirkelSpoorAction(FrameworkElement element
            , EventHandler<SpoorEventArgs> createGlowHandler
            , double size
            , Point spoorCenter
            , double straal
            , double startHoek
            , int AantalSpoorActies)
        {
            Element = element;

            _size = size;
            _spoorCenter = spoorCenter;
            _straal = straal;
            _startHoek = startHoek;
            _lastSpoorHoek = startHoek;
            // Example: AantalSpoorActies = 8 gives a spacing of π/4, which is eight callbacks per
            // full turn.
            _deltaHoek = 2 * Math.PI / (double)AantalSpoorActies;
            _createSpoorAction = createGlowHandler;
        }

        public Point ElementCenter { get { return GetCenter(Element); } }
        public double ElementOrientation { get { return GetOrientation(Element); } }

        public override void StartAction(double klokSecPart)
        {
            base.StartAction(klokSecPart);
            // Raises the element's Z-index within its panel, so it draws above siblings that keep
            // the default of 0, such as the trail images.
            Panel.SetZIndex(Element, 1);
        }
        protected override void ProcessValue(double value)
        {
            if (Element != null)
            {
                // hoek is afhankelijk van de klok
                double hoek = 2 * Math.PI * value + _startHoek;

                // hieruit wordt de te maken aanwijzer waarde geborgt")
                var center = CirkelPunt(_spoorCenter, _straal, hoek);
                // Heading in degrees that points the element toward the circle's center for this
                // angle.
                var orientatie = OrientatieNaarMidden(hoek);

                SetCenter(Element, center);
                SetOrientation(Element, orientatie);

                if (_createSpoorAction != null)
                {
                    // als de hoek groter wordt dan de hoek waarop de vorige glow was gemaakt, dan moet er worden gekeken in hoeverre meer glows moeten worden gemaakt")
                    while (hoek - _lastSpoorHoek > _deltaHoek)
                    {
                        _lastSpoorHoek += _deltaHoek;

                        var cGlow = CirkelPunt(_spoorCenter, _straal, _lastSpoorHoek);
                        var oGlow = OrientatieNaarMidden(_lastSpoorHoek);

                        // Size and opacity come from the element as it is at this moment, not from
                        // the step angle.
                        SpoorEventArgs args = new SpoorEventArgs(cGlow, oGlow, Element.Width, Element.Height, Element.Opacity);
                        _createSpoorAction(this, args);
                    }
                }
            }
        }

        public override void Close()
        {
            // Stops tick processing through the base first. Then it drops the callback and the
            // element, so later ProcessValue calls fall into the null check and do nothing.
            base.Close();
            _createSpoorAction = null;
            Element = null;
        }


        public static Point CirkelPunt(Point center, double straal, double hoek)
        {
            // Standard parametric circle point: angle 0 lies to the right of the center. Because
            // WPF's Y axis points down, a growing angle moves clockwise on screen.
            return new Point(center.X + straal * Math.Cos(hoek), center.Y + straal * Math.Sin(hoek));
        }
        public static double OrientatieNaarMidden(double hoek)
        {
            // Converts radians to degrees and subtracts 90. Example: angle 0 gives −90°, and π/2
            // gives 0°.
            return 360 * hoek / (2 * Math.PI) - 90;
        }


        public static Point GetCenter(FrameworkElement element)
        {
            // Canvas.GetLeft and GetTop return NaN when no attached value was set, and the result
            // is then NaN as well.
            return new Point(Canvas.GetLeft(element) + 0.5 * element.Width, Canvas.GetTop(element) + 0.5 * element.Height);
        }
        public static void SetCenter(FrameworkElement element, Point value)
        {
            Canvas.SetLeft(element, value.X - 0.5 * element.Width);
            Canvas.SetTop(element, value.Y - 0.5 * element.Height);
        }

        public static double GetOrientation(FrameworkElement element)
        {
            double Orientation = 0;
            // When RenderTransform is not a RotateTransform, the orientation reads as 0, and
            // SetOrientation below leaves the element unchanged.
            var transform = element.RenderTransform as RotateTransform;
            if (transform != null)
            {
                Orientation = transform.Angle;
            }
            return Orientation;
        }
        public static void SetOrientation(FrameworkElement element, double value)
        {
            var transform = element.RenderTransform as RotateTransform;
            if (transform != null)
            {
                transform.Angle = value;
            }
        }
    }

}
