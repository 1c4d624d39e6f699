using System.Windows;

namespace TortaRio
{
    /// <summary>
    /// Sent with the bubbling MisanorSizeChanged event. Both sizes are stored as given.
    /// </summary>
    public class MisanorSizeChangedEventArgs : RoutedEventArgs
    {
        public Size PreviousSize { get; private set; }
        public Size NewSize { get; private set; }

        public MisanorSizeChangedEventArgs(RoutedEvent routedEvent, Size prevSize, Size newSize)
            : base(routedEvent)
        {
            this.PreviousSize = prevSize;
            this.NewSize = newSize;
        }

        public bool WidthChanged
        {
            get
            {
                // Exact comparison of the two widths. A NaN width always counts as changed.
                return !(this.PreviousSize.Width == this.NewSize.Width);
            }
        }

        public bool HeightChanged
        {
            get
            {
                return !(this.PreviousSize.Height == this.NewSize.Height);
            }
        }
    }
}
