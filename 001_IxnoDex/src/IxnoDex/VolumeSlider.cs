using System.Windows.Media;

namespace IxnoDex
{
    /// <summary>
    /// The volume sliders on the menu screen: the shared slider with the bar background under the
    /// name the menu sets it by.
    /// </summary>
    public class VolumeSlider : Obraro.Slider
    {
        public Brush BackgroundColor
        {
            get => BarBackground;
            set => BarBackground = value;
        }
    }
}
