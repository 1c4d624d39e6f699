/*
 * Moves an element one full turn around a circle as the base class drives progress from 0 to 1,
 * rotating it to match its angle. Each time the angle passes another step of 2π divided by the
 * step count, it raises the supplied handler. The handler receives a SpoorEventArgs holding the
 * position, orientation, size and opacity for that step, so the caller can leave a trail of marks.
 * Close drops the handler and the element, which stops all further moves and events.
 */
namespace Obraro
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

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

    public class CirkelSpoorAction : ActionItem
    {
        public FrameworkElement Element { get; private set; }

        private EventHandler<SpoorEventArgs> _createSpoorAction;
        private double _size;
        private double _straal;
        private Point _spoorCenter;
        private double _startHoek;
        private double _deltaHoek;
        private double _lastSpoorHoek;

        public CirkelSpoorAction(FrameworkElement element,
            EventHandler<SpoorEventArgs> createGlowHandler, double size, 
            Point spoorCenter, double straal, double startHoek,
            int AantalSpoorActies )
        {
            Element = element;

            _size = size;
            _spoorCenter = spoorCenter;
            _straal = straal;
            _startHoek = startHoek;
            // Steps are counted from the start angle, so the first event is raised at startHoek +
            // _deltaHoek, not at the start.
            _lastSpoorHoek = startHoek;
            // Example: 8 steps give π/4 ≈ 0.785 rad. With 0 steps the division yields infinity, so
            // the while loop below never raises an event.
            _deltaHoek = 2 * Math.PI / AantalSpoorActies;
            _createSpoorAction = createGlowHandler;
        }


        public Point ElementCenter
        {
            get { return GetCenter(Element); }
        }

        public double ElementOrientation
        {
            get { return GetOrientation(Element); }
        }

        public override void StartAction(double klokSecPart)
        {
            // Base setup runs first, then the element is raised to Z-index 1. Nothing in this
            // class restores the previous value.
            base.StartAction(klokSecPart);
            // Tijdelijk heel hoog zodat het voor alle details weg gaat.
            Panel.SetZIndex(Element, 1);
        }

        protected override void ProcessValue(double value)
        {
            if (Element != null)
            {
                // Bewegen van de aanwijzer
                double alfa = 2 * Math.PI * value + _startHoek;
                Point center = CirkelPunt(_spoorCenter, _straal, alfa);
                double orientatie = OrientatieNaarMidden(alfa);

                // Continue naar huidige waarde zetten
                SetCenter(Element, center);
                SetOrientation(Element, orientatie);

                if (_createSpoorAction != null)
                {
                    // A loop rather than an if, so a tick that jumps over several steps still
                    // raises one event per step. Example: with 4 steps (π/2 each), a jump from
                    // startHoek to startHoek + 3.2 raises two events.
                    while (alfa - _lastSpoorHoek > _deltaHoek)
                    {
                        _lastSpoorHoek += _deltaHoek;
                        Point spoorCenter = CirkelPunt(_spoorCenter, _straal, _lastSpoorHoek);
                        double spoorOrientatie = OrientatieNaarMidden(_lastSpoorHoek);
                        // Size and opacity come from the element as it is now, not from values
                        // stored at construction.
                        SpoorEventArgs e = new SpoorEventArgs(spoorCenter, spoorOrientatie, Element.Width, Element.Height, Element.Opacity);
                        _createSpoorAction(this, e);
                    }
                }
            }
        }

        public override void Close()
        {
            // The base Close runs first: it stops tick processing, clears the events and raises
            // Closed, and only then are the references released.
            base.Close();
            _createSpoorAction = null;
            Element = null;
        }

        // Handige public functies
        public static Point CirkelPunt(Point center, double straal, double hoek)
        {
            // The angle is in radians. Because Canvas Y grows downward, an increasing angle moves
            // clockwise on screen.
            return new Point(center.X + straal * Math.Cos(hoek), center.Y + straal * Math.Sin(hoek));
        }

        public static double OrientatieNaarMidden(double hoek)
        {
            // Converts radians to degrees and subtracts 90. Example: π/2 gives 0 and 0 gives -90.
            return 360.0 * hoek / (2.0 * Math.PI) - 90.0;
        }

        public static Point GetCenter(FrameworkElement element)
        {
            // Same center rule as ActionItemPars: Left plus half of Width, Top plus half of
            // Height.
            return new Point((Canvas.GetLeft(element) + (0.5 * element.Width)), (Canvas.GetTop(element) + (0.5 * element.Height)));
        }

        public static void SetCenter(FrameworkElement element, Point value)
        {
            Canvas.SetLeft(element, value.X - (0.5 * element.Width));
            Canvas.SetTop(element, value.Y - (0.5 * element.Height));
        }

        public static double GetOrientation(FrameworkElement element)
        {
            double result = 0;
            RotateTransform rt = element.RenderTransform as RotateTransform;
            if (rt != null)
            {
                result = rt.Angle;
            }
            return result;
        }

        public static void SetOrientation(FrameworkElement element, double value)
        {
            // Has an effect only when the RenderTransform is a RotateTransform; otherwise the call
            // does nothing.
            RotateTransform rt = element.RenderTransform as RotateTransform;
            if (rt != null)
            {
                rt.Angle = value;
            }
        }
    }
}
