/*
 * A horizontal slider whose button is dragged by touch manipulation along a bar, with a fill
 * element that follows the button. Value is not stored: it is derived from the button's pixel
 * offset (_slPosition), the bar's ActualWidth and the Min/Max range. Drags change the offset
 * directly and raise ValueChanged with a null sender and null arguments, so listeners must read
 * Value themselves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obraro
{
    /// <summary>
    /// Interaction logic for Slider.xaml
    /// </summary>
    public partial class Slider : UserControl
    {
        public event EventHandler ValueChanged = null;

        /// <summary>
        /// Button offset in pixels from the bar's left edge, kept between 0 and the bar width while
        /// dragging.
        /// </summary>
        private double _buttonSize;
        private double _slPosition = 0;
        private double _minValue = 0;
        private double _maxValue = 100;
        /// <summary>
        /// NaN means no value is waiting. Any other number is a Value held until the bar gets a
        /// width.
        /// </summary>
        private double _pendingValue = double.NaN;

        public Slider()
        {
            InitializeComponent();
            Loaded += Slider_Loaded;
            // Applies a waiting value as soon as the bar is laid out with a non-zero width.
            slBar.SizeChanged += (s, e) => { if (!double.IsNaN(_pendingValue)) Value = _pendingValue; };
        }

        private void Slider_Loaded(object sender, RoutedEventArgs e)
        {
            _buttonSize = slButton.ActualHeight;
            Value = double.IsNaN(_pendingValue) ? Value : _pendingValue; // set position when actual size is known
        }
        
        public double Value
        {
            // The getter and the setter both map over the bar's ActualWidth. A value set before
            // the bar has been laid out (or while it is collapsed) is held and applied once the
            // bar has its size.
            get => _slPosition * Range / slBar.ActualWidth + MinValue;
            // Example: with MinValue 0, MaxValue 100 and a 200 px bar, setting 25 gives an offset
            // of 50, and the getter maps 50 back to 50*100/200+0 = 25.
            set
            {
                if (slBar.ActualWidth == 0)
                {
                    _pendingValue = value;
                    return;
                }
                _pendingValue = double.NaN;
                _slPosition = (value - MinValue) * slBar.ActualWidth / Range;
                // A zero Range can make the offset NaN. In that case the button and fill keep
                // their old layout.
                if (!double.IsNaN(_slPosition))
                {
                    slButton.Margin = new Thickness(_slPosition, 0, 0, 0);
                    slFill.Width = _slPosition;
                }
            }
        }
        

        /// <summary>
        /// Changing MinValue or MaxValue does not move the button. The new range is used on the
        /// next read or write of Value.
        /// </summary>
        public double MinValue
        {
            get => _minValue;
            set => _minValue = value;
        }

        public double MaxValue
        {
            get => _maxValue;
            set => _maxValue = value;
        }

        private double Range => MaxValue - MinValue;

        public double BarHeight
        {
            get => slBar.ActualHeight;
            set
            {
                slFill.Height = slBar.Height = value;
                // A corner radius of half the height gives the bar and fill rounded ends.
                slFill.CornerRadius = slBar.CornerRadius = new CornerRadius(value / 2);
            }
        }

        public Brush BarBackground
        {
            get => slBar.Background;
            set => slBar.Background = value;
        }
        public Color BarColor
        {
            // Throws InvalidCastException if the background was set to a brush other than a
            // SolidColorBrush. The other Color getters behave the same way.
            get => ((SolidColorBrush)slBar.Background).Color;
            set => slBar.Background = new SolidColorBrush {Color = value};
        }
        public Brush BarBorder
        {
            get => slBar.BorderBrush;
            set => slBar.BorderBrush = value;
        }
        public Color BarBorderColor
        {
            get => ((SolidColorBrush)slBar.BorderBrush).Color;
            set => slBar.BorderBrush = new SolidColorBrush {Color = value};
        }
        public double BarBorderThickness
        {
            get => slBar.BorderThickness.Top;
            set => slBar.BorderThickness = new Thickness(value);
        }


        public double ButtonSize
        {
            get => slButton.ActualHeight;
            set
            {
                _buttonSize = slButton.Width = slButton.Height = value;
                // Insetting bar and fill by half the button on each side puts the button's centre
                // over the bar point at _slPosition. For example, a 40 px button gives 20 px
                // margins.
                slBar.Margin = slFill.Margin = new Thickness(_buttonSize / 2, 0, _buttonSize / 2, 0);
            }
        }
        public Brush ButtonBackground
        {
            get => slButton.Fill;
            set => slButton.Fill = value;
        }
        public Color ButtonColor
        {
            get => ((SolidColorBrush)slButton.Fill).Color;
            set => slButton.Fill = new SolidColorBrush {Color = value};
        }
        public Brush ButtonBorder
        {
            get => slButton.Stroke;
            set => slButton.Stroke = value;
        }
        public Color ButtonBorderColor
        {
            get => ((SolidColorBrush)slButton.Stroke).Color;
            set => slButton.Stroke = new SolidColorBrush {Color = value};
        }
        public double ButtonBorderThickness
        {
            get => slButton.StrokeThickness;
            set => slButton.StrokeThickness = value;
        }

        private void SlButton_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Deltas are measured relative to the whole slider, so the translation does not shift
            // as the button itself moves.
            e.ManipulationContainer = this;
            e.Handled = true;
        }

        private void SlButton_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            double diff = e.DeltaManipulation.Translation.X;
            // Adds the horizontal movement and clamps it to the bar: on a 200 px bar, an offset of
            // 190 dragged by +30 stops at 200.
            _slPosition += diff;
            if (_slPosition < 0) _slPosition = 0;
            if (_slPosition > slBar.ActualWidth) _slPosition = slBar.ActualWidth;
            slButton.Margin = new Thickness(_slPosition, 0, 0, 0);
            if (!double.IsNaN(_slPosition))
            {
                slButton.Margin = new Thickness(_slPosition, 0, 0, 0);
                slFill.Width = _slPosition;
            }

            ValueChanged?.Invoke(null, null);
        }

        private void SlButton_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Raised once more when the gesture ends, after the per-delta events.
            ValueChanged?.Invoke(null,null);
        }
    }
}
