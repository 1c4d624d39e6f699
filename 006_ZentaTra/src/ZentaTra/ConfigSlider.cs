namespace ZentaTra
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Surface.Presentation.Controls;

    /// <summary>
    /// Slider in config window that keeps track of one of the menu access values
    /// </summary>
    internal class ConfigSlider : SurfaceSlider
    {
        /// <summary>
        /// Text block of the slider
        /// </summary>
        public TextBlock tb;

        /// <summary>
        /// Private textblock in config window
        /// </summary>
        private TextBlock cfTextBlock;

        /// <summary>
        /// Textblock prefix to keep track of menu access value
        /// </summary>
        private string cfText;

        /// <summary>
        /// Initializes a new instance of the ConfigSlider class.
        /// </summary>
        /// <param name="s">Menu prefix</param>
        /// <param name="tb">Config window text block</param>
        /// <param name="Min">Minimum value for slider</param>
        /// <param name="Max">Maximum value for slider</param>
        /// <param name="Value">Current value for slider</param>
        public ConfigSlider(String s, TextBlock tb, int Min, int Max, int Value)
        {
            // Minimum and Maximum are set before Value, because a Value set earlier would be
            // coerced into the slider's default range.
            this.Minimum = Min;
            this.Maximum = Max;
            this.Value = Value;
            this.cfTextBlock = tb;
            this.cfText = s;
            // Setting Value above raised no ValueChanged, since the handler was not attached yet.
            this.ValueChanged += this.ConfigSlider_ValueChanged;
            this.Margin = new Thickness(8.0);

            // The handler ignores its event args and reads only this.Value, so calling it directly
            // writes the initial "prefix + value" text.
            RoutedPropertyChangedEventArgs<double> newone = new RoutedPropertyChangedEventArgs<double>(this.Value - 1, this.Value);
            this.ConfigSlider_ValueChanged(this, newone);

            // This is attached after the initial text, so a slider created disabled keeps showing
            // its number until IsEnabled next changes.
            this.IsEnabledChanged += this.ConfigSlider_IsEnabledChanged;
        }

        /// <summary>
        /// Initializes a new instance of the ConfigSlider class.
        /// </summary>
        /// <param name="s">Menu prefix</param>
        /// <param name="tb">Config window text block</param>
        /// <param name="Min">Minimum value for slider</param>
        /// <param name="Max">Maximum value for slider</param>
        /// <param name="Value">Current value for slider</param>
        /// <param name="sp">Stackpanel to add the slider to</param>
        public ConfigSlider(String s, TextBlock tb, int Min, int Max, int Value, StackPanel sp)
        {
            // Same setup as the first constructor; only the final add to sp differs.
            this.Minimum = Min;
            this.Maximum = Max;
            this.Value = Value;
            this.cfTextBlock = tb;
            this.cfText = s;
            this.ValueChanged += this.ConfigSlider_ValueChanged;
            this.Margin = new Thickness(8.0);

            RoutedPropertyChangedEventArgs<double> newone = new RoutedPropertyChangedEventArgs<double>(
                                                                            this.Value - 1, this.Value);
            this.ConfigSlider_ValueChanged(this, newone);

            this.IsEnabledChanged += this.ConfigSlider_IsEnabledChanged;

            // The slider joins the panel last, once its range, value and text are set.
            sp.Children.Add(this);
        }

        /// <summary>
        /// Change text in response to slider being enabled or disabled
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        private void ConfigSlider_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        { 
            if (!this.IsEnabled)
            { 
                // While disabled, the prefix is followed by "-" instead of the value.
                this.cfTextBlock.Text = this.cfText + "-";
            }
            else 
            {                 
                this.cfTextBlock.Text = this.cfText + this.Value.ToString(); 
            } 
        }

        /// <summary>
        /// Change settings in response to slider changing value
        /// </summary>
        /// <param name="sender">Originator of event</param>
        /// <param name="e">Event data</param>
        private void ConfigSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Truncates toward zero, e.g. 3.7 becomes 3. This assignment raises ValueChanged once
            // more, but that pass sees a whole number and changes nothing.
            this.Value = (int)this.Value;
            this.cfTextBlock.Text = this.cfText + this.Value.ToString();
        }
    }
}
