/*
 * Builds a play field of three stacked children in the parent grid: a background image, a
 * transparent level container sized by ScaleHelper, and a cover image on top that starts invisible
 * and takes no input. A new background is loaded into the cover, faded in, and can then be copied
 * to the background image with VulOnderlaag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public class Veld
    {
        private Grid _parent = null;
        private AniItemBase _fadeItem = null;
        private Image _onderlaag = null;
        public Grid LevelContainer;
        private Image _deklaag = null;

        private double _fadeInTijd = 0.4;

        public Veld(Grid parent)
        {
            _parent = parent;

            _onderlaag = new Image {
                Stretch = Stretch.UniformToFill,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            _parent.Children.Add(_onderlaag);

            LevelContainer = new Grid {
                Width = ScaleHelper.VeldBreedte, Height = ScaleHelper.VeldHoogte, Background = new SolidColorBrush(Colors.Transparent)
            };
            _parent.Children.Add(LevelContainer);

            _deklaag = new Image {
                Opacity = 0,
                Stretch = Stretch.UniformToFill,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                IsHitTestVisible = false
            };
            _parent.Children.Add(_deklaag);
        }
        /// <summary>
        /// Loads the image for pad into the cover and returns its original path from
        /// BitmapImageHelper, or an empty string when nothing was loaded.
        /// </summary>
        public string VulDeklaag(string pad)
        {
            string result = string.Empty;
            if (_deklaag != null && _onderlaag != null)
            {
                _deklaag.Source = VariantManager.LeesAchtergrond(pad, _deklaag.Width);
                if (_deklaag.Source != null)
                {
                    BitmapSource bitmapSource = _deklaag.Source as BitmapSource;
                    result = BitmapImageHelper.GetOrgPad(bitmapSource);
                }
            }
            return result;
        }

        /// <summary>
        /// Afterwards both images show the same source, so fading the cover out leaves the picture
        /// unchanged.
        /// </summary>
        public void VulOnderlaag()
        {
            _onderlaag.Source = _deklaag.Source;
        }

        /// <summary>
        /// Clears a running fade first so only one fade acts on the cover, then fades over
        /// _fadeInTijd seconds.
        /// </summary>
        public void FadeDeklaag(double targetOpacity, Action callBack)
        {
            Wisser.RuimOp(_fadeItem);
            _fadeItem = AniStarter.StartFading(_deklaag, targetOpacity, 0, _fadeInTijd, callBack);
        }

        /// <summary>
        /// Animates opacity from its current value to the target over _fadeInTijd and holds the end
        /// value; when already at the target, or without a cover, callBack runs at once.
        /// </summary>
        public void xFadeDeklaag(double targetOpacity, Action callBack)
        {
            if (_deklaag != null && _deklaag.Opacity != targetOpacity)
            {
                DoubleAnimation animatieFade = new DoubleAnimation();
                animatieFade.From = (double?)(_deklaag.Opacity);
                animatieFade.To = (double?)(targetOpacity);
                animatieFade.FillBehavior = FillBehavior.HoldEnd;
                animatieFade.Duration = TimeSpan.FromSeconds(_fadeInTijd);
                animatieFade.Completed += (object sender, EventArgs e) =>
                {
                    if (callBack != null) { callBack();}
                };
                _deklaag.BeginAnimation(Image.OpacityProperty, animatieFade);
            }
            else
            {
                if (callBack != null) { callBack();}
            }
        }
    }
}
