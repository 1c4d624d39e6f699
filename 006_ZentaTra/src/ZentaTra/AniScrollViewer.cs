using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZentaTra
{
    /// <summary>
    /// ScrollViewer that scrolls to a position in an animation (the document and scroll tiles).
    /// </summary>
    public class AniScrollViewer : ScrollViewer
    {
        /// <summary>
        /// ScrollViewer's HorizontalOffset is read-only and cannot be animated; this property hands
        /// each animated value to ScrollToHorizontalOffset.
        /// </summary>
        public static readonly DependencyProperty AniHorizontalOffsetProperty = DependencyProperty.Register("AniHorizontalOffset", typeof(double), typeof(AniScrollViewer),
            new PropertyMetadata(0.0, (d, e) => ((AniScrollViewer)d).ScrollToHorizontalOffset((double)e.NewValue)));

        public static readonly DependencyProperty AniVerticalOffsetProperty = DependencyProperty.Register("AniVerticalOffset", typeof(double), typeof(AniScrollViewer),
            new PropertyMetadata(0.0, (d, e) => ((AniScrollViewer)d).ScrollToVerticalOffset((double)e.NewValue)));

        public void ScrollToPosition(double x, double y, Duration duration)
        {
            // Both animations start from the current offsets, and BeginAnimation replaces any
            // running one, so a new scroll continues from where the last stopped.
            BeginAnimation(AniHorizontalOffsetProperty, new DoubleAnimation(HorizontalOffset, x, duration));
            BeginAnimation(AniVerticalOffsetProperty, new DoubleAnimation(VerticalOffset, y, duration));
        }
    }

    /// <summary>
    /// Animatable HorizontalOffset that it hands on to its ScrollViewer (the auto-scrolling strip).
    /// </summary>
    public class ScrollViewerOffsetMediator : FrameworkElement
    {
        public ScrollViewer ScrollViewer { get; set; }

        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollViewerOffsetMediator),
            new PropertyMetadata(0.0, OnHorizontalOffsetChanged));

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator)d;
            // Until ScrollViewer is set, offset changes are stored but move nothing.
            if (mediator.ScrollViewer != null) mediator.ScrollViewer.ScrollToHorizontalOffset((double)e.NewValue);
        }
    }
}
