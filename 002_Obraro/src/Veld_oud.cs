/*
 * Builds a play field inside a parent grid from three children stacked in order: an underlay
 * image, a transparent level container sized by ScaleHelper, and an overlay image that starts
 * fully transparent and does not take hit tests. VulDeklaag loads a background into the overlay
 * and returns its original path. VulOnderlaag copies the overlay's image and stretch into the
 * underlay. FadeDeklaag animates the overlay's opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public class Veld_oud
    {
        private Grid _parent;
        private AniItemBase _fadeItem;
        private Image _onderlaag;

        public Grid LevelContainer;

        private Image _deklaag;


        private double _fadeInTijd = 0.4;

        public Veld_oud(Grid parent)
        {
            _parent = parent;

            _onderlaag = new Image
            {
                Stretch = Stretch.UniformToFill,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };

            // Children added later draw on top, so the order of these three Add calls sets the
            // stacking.
            _parent.Children.Add(_onderlaag);

            LevelContainer = new Grid
            {
                Width = ScaleHelper.VeldBreedte,
                Height = ScaleHelper.VeldHoogte,
                Background = new SolidColorBrush(Colors.Transparent)
            };

            _parent.Children.Add(LevelContainer);

            // With IsHitTestVisible false, the overlay does not take mouse or touch input from the
            // level container beneath it.
            _deklaag = new Image
            {
                Opacity = 0,
                Stretch = Stretch.UniformToFill,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                IsHitTestVisible = false
            };

            _parent.Children.Add(_deklaag);
        }

        /// <summary>
        /// Returns an empty string when either image is missing or no image was loaded. Scaling
        /// values other than Fill and UniformToFill leave the current stretch as it is.
        /// </summary>
        public string VulDeklaag(string pad, enumAchtergrondSchaling schaling)
        {
            string res = string.Empty;

            if ((_deklaag != null) && (_onderlaag != null))
            {
                _deklaag.Source = VariantManager.LeesAchtergrond(pad, _deklaag.Width);

                if (schaling == enumAchtergrondSchaling.Fill)
                {
                    _deklaag.Stretch = Stretch.Fill;
                }
                else if (schaling == enumAchtergrondSchaling.UniformToFill)
                {
                    _deklaag.Stretch = Stretch.UniformToFill;
                }

                if (_deklaag.Source != null)
                {
                    var bi = _deklaag.Source as BitmapSource;
                    res = BitmapImageHelper.GetOrgPad(bi);
                }
            }
            return res;
        }

        public void VulOnderlaag()
        {
            _onderlaag.Source = _deklaag.Source;
            _onderlaag.Stretch = _deklaag.Stretch;
        }

        /// <summary>
        /// The previous fade item is released before a new fade starts, so only one fade runs on
        /// the overlay at a time.
        /// </summary>
        public void FadeDeklaag(double targetOpacity, Action callBack)
        {
            Wisser.RuimOp(_fadeItem);

            _fadeItem = AniStarter.StartFading(_deklaag, targetOpacity, 0, _fadeInTijd, callBack);
        }

        /// <summary>
        /// Fades with a WPF DoubleAnimation instead. HoldEnd keeps the target opacity after the
        /// animation ends. When the opacity is already at the target, callBack runs at once.
        /// </summary>
        public void xFadeDeklaag(double targetOpacity, Action callBack)
        {
            if (_deklaag != null && _deklaag.Opacity != targetOpacity)
            {
                var fadeIn = new DoubleAnimation
                {
                    From = _deklaag.Opacity,
                    To = targetOpacity,
                    FillBehavior = FillBehavior.HoldEnd,
                    Duration = TimeSpan.FromSeconds(_fadeInTijd)
                };

                fadeIn.Completed += (sender, e) => 
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                };

                _deklaag.BeginAnimation(UIElement.OpacityProperty, fadeIn);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

    }
}
