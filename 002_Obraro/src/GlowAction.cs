/*
 * Draws a short-lived glow image on a canvas and animates its opacity along a curve over the
 * action's progress. The image is created hidden in the constructor and becomes visible only when
 * the action starts. Close removes it from whatever canvas holds it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obraro
{
    public class GlowAction : ActionItem
    {
        private Image _img = null;

        public GlowAction(Canvas c, ImageSource afbeelding, Point center, double orientatie, double width, double height) : base()
        {
            // The image is added to the canvas at construction, so it exists before StartAction
            // even if the action never runs.
            _img = ImageToCanvas(c, afbeelding, center, orientatie, width, height);
        }
        public override void StartAction(double klokSecPart)
        {
            // voor dat de klok wordt gestart 
            ProcessValue(0);
            _img.Visibility = System.Windows.Visibility.Visible;
            base.StartAction(klokSecPart);
        }
        protected override void ProcessValue(double value)
        {
            // nieuwe opacity moet worden uitgerekend");
            double opacity = (-16.0 / 9.0) * (value + 0.5) * (value - 1);
            _img.Opacity = opacity;
        }
        public override void Close()
        {
            // Base Close first stops ticks and detaches the events, and only then is the image
            // taken off the canvas.
            base.Close();
            RemoveImageFromCanvas(_img);
            _img = null;
        }

        private Image ImageToCanvas(Canvas c, ImageSource src, Point center, double Orientation, double width, double height)
        {
            var result = new Image();
            result.Source = src;
            result.Width = width;
            result.Height = height;
            Canvas.SetLeft(result, center.X - 0.5 * width);
            Canvas.SetTop(result, center.Y - 0.5 * height);

            // Rotation pivots on the image's center, matching the centered Left and Top placement
            // above.
            result.RenderTransform = new RotateTransform(Orientation, 0.5 * width, 0.5 * height);
            result.Stretch = System.Windows.Media.Stretch.Fill;
            result.Visibility = System.Windows.Visibility.Hidden;
            c.Children.Add(result);

            return result;
        }
        private void RemoveImageFromCanvas(Image element)
        {
            Canvas c = element.Parent as Canvas;
            if (c != null)
            {
                c.Children.Remove(element);
            }
        }
    }
}
