/*
 * At construction, adds a hidden, rotated image to a canvas at the given center and size.
 * StartAction sets its first opacity and shows it, the opacity then follows a parabola over the
 * progress, and Close removes the image from its canvas.
 */
namespace Obraro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class GlowAction : ActionItem
    {
        private Image _img;

        public GlowAction(Canvas c, ImageSource afbeelding, Point center, double orientatie, double width, double height)
        {
            _img = ImageToCanvas(c, afbeelding, center, orientatie, width, height);
        }

        public override void StartAction(double klokSecPart)
        {
            // Sets the opacity for value 0 before making the image visible. The image therefore
            // appears at once, at 8/9 opacity, even while the StartTijd delay is still running.
            ProcessValue(0.0);
            _img.Visibility = Visibility.Visible;
            base.StartAction(klokSecPart);
        }

        protected override void ProcessValue(double value)
        {
            // Parabool: top 1 bij 0.25 en 0 bij 1
            double opacity = -16.0 / 9.0 * (value + 0.5) * (value - 1.0);
            _img.Opacity = opacity;
        }

        public override void Close()
        {
            base.Close();
            // Removes the image after the base Close; the field is then cleared.
            RemoveImageFromCanvas(_img);
            _img = null;
        }

        private Image ImageToCanvas(Canvas c, ImageSource src, Point center, double Orientation, double width, double height)
        {
            Image img = new Image();
            img.Source = src;
            img.Width = width;
            img.Height = height;
            Canvas.SetLeft(img, center.X - 0.5*width);
            Canvas.SetTop(img, center.Y - 0.5 * height);
            // Rotates around the image's middle, matching the center placement above.
            img.RenderTransform = new RotateTransform(Orientation, 0.5 * width, 0.5*height);
            img.Stretch = Stretch.Fill;
            // The image stays hidden until StartAction.
            img.Visibility = Visibility.Hidden;
            c.Children.Add(img);
            return img;
        }

        private void RemoveImageFromCanvas(Image element)
        {
            // The image is removed only when its parent is a Canvas.
            Canvas c = element.Parent as Canvas;
            if (c != null)
            {
                c.Children.Remove(element);
            }
        }
    }
}
