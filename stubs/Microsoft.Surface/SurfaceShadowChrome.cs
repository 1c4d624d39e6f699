// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Surface.Presentation.Generic
{
    /// <summary>The shadow drawn under a ScatterViewItem (its template part named "shadow"): a soft dark rectangle, a little offset.</summary>
    public class SurfaceShadowChrome : Decorator
    {
        static readonly Brush ShadowBrush = MakeFrozen(new SolidColorBrush(Color.FromArgb(0x40, 0, 0, 0)));

        static Brush MakeFrozen(Brush brush)
        {
            brush.Freeze();
            return brush;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(ShadowBrush, null, new Rect(new Point(4, 4), RenderSize));
        }
    }
}
