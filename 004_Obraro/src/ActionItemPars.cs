/*
 * Captures an element's start state and provides static helpers that read and write its placement
 * on a Canvas. Center is computed from the Canvas Left/Top attached values plus half the element's
 * Width/Height. Orientation is the Angle of the element's RotateTransform.
 */
namespace Obraro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ActionItemPars
    {
        public double StartOpacity;
        public Point StartCenter;
        public double StartOrientatie;
        public double StartWidth;
        public double StartHeight;

        /// <summary>
        /// Takes one snapshot at construction. Later changes to the element do not update these
        /// fields.
        /// </summary>
        public ActionItemPars(FrameworkElement element)
        {
            StartOpacity = element.Opacity;
            StartCenter = GetCenter(element);
            StartOrientatie = GetOrientation(element);
            StartWidth = element.Width;
            StartHeight = element.Height;
        }

        // Handige public functies
        public static double GetOrientation(FrameworkElement element)
        {
            double result = 0;
            // Only a RenderTransform that is itself a RotateTransform counts. Any other transform,
            // or none, reads as 0, and SetOrientation then leaves it unchanged.
            RotateTransform rt = element.RenderTransform as RotateTransform;
            if (rt != null)
            {
                result = rt.Angle;
            }
            return result;
        }

        public static void SetOrientation(FrameworkElement element, double value)
        {
            RotateTransform rt = element.RenderTransform as RotateTransform;
            if (rt != null)
            {
                rt.Angle = value;
            }
        }

        public static Point GetCenter(FrameworkElement element)
        {
            // Example: Left 10 and Width 40 give X = 10 + 20 = 30.
            return new Point((Canvas.GetLeft(element) + (0.5 * element.Width)), (Canvas.GetTop(element) + (0.5 * element.Height)));
        }

        public static void SetCenter(FrameworkElement element, Point value)
        {
            // This is the inverse of GetCenter and uses the current Width/Height, so resize the
            // element before moving it.
            Canvas.SetLeft(element, value.X - (0.5 * element.Width));
            Canvas.SetTop(element, value.Y - (0.5 * element.Height));
        }
    }
}
