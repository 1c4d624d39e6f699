// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Surface.Presentation.Controls
{
    /// <summary>Holds ScatterViewItems, each placed by its Center and turned by its Orientation.</summary>
    public class ScatterView : ItemsControl
    {
        static ScatterView()
        {
            var panel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(ScatterCanvas)));
            panel.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(ScatterView), new FrameworkPropertyMetadata(panel));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ScatterViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ScatterViewItem;
        }
    }

    /// <summary>The panel of a ScatterView: each item sits with its middle on its Center (the panel's middle while Center is unset).</summary>
    public class ScatterCanvas : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                Size size = child.DesiredSize;
                var item = child as ScatterContentControlBase;
                if (item == null)
                {
                    child.Arrange(new Rect(size));
                    continue;
                }
                Point center = item.Center;
                if (double.IsNaN(center.X) || double.IsNaN(center.Y))
                {
                    center = new Point(finalSize.Width / 2, finalSize.Height / 2);
                }
                item.SetValue(ScatterContentControlBase.ActualCenterPropertyKey, center);
                child.Arrange(new Rect(new Point(center.X - size.Width / 2, center.Y - size.Height / 2), size));
            }
            return finalSize;
        }
    }
}
