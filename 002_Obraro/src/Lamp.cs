/*
 * Draws one lamp as two stacked images with the same size and centre, and cross-fades them.
 * InitAnimation sets their sources and a phase offset, each Tick sets their opacities from a sine
 * wave, and StopAnimatie shows both fully. Teken must run before Tick or StopAnimatie, since those
 * use the images directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Obraro
{
    public class Lamp : IWisbaar
    {
        Image _imgBoven;
        Image _imgOnder;
        double _freq = 1.2;
        double _t0;

        public DefLamp Definition { get; private set; }

        public Lamp(DefLamp def)
        {
            Definition = def;
        }

        public void InitAnimation(ImageSource srcBoven, ImageSource srcOnder, double faseDelta)
        {
            // Phase offset in radians: with the frequency 1.2, faseDelta 0.25 gives 2π × 1.2 ×
            // 0.25 = 0.6π, which is 0.3 of a cycle.
            _t0 = 2 * Math.PI * _freq * (faseDelta);
            if (_imgBoven != null)
                _imgBoven.Source = srcBoven;
            if (_imgOnder != null)
                _imgOnder.Source = srcOnder;
        }

        public void Tick(double tick)
        {
            // opBoven runs from 0 to 1 with a period of 1 / 1.2 ≈ 0.83 tick units; the lower image
            // gets the complement, and both are scaled to at most 0.95.
            double opBoven = 0.5 * (Math.Sin(2 * Math.PI * tick * _freq - _t0) + 1);
            _imgBoven.Opacity = 0.95 * opBoven;
            _imgOnder.Opacity = 0.95 * (1 - opBoven);
        }

        public void StopAnimatie()
        {
            _imgBoven.Opacity = 1;
            _imgOnder.Opacity = 1;
        }

        public void Vernietig()
        {
            Lib.Controls.Remove(_imgOnder);
            Lib.Controls.Remove(_imgBoven);
            Definition = null;
        }

        public void Teken(Canvas container)
        {
            // The lower image is added first, so the upper one lies above it in the canvas.
            _imgOnder = tekenImage(container);
            _imgBoven = tekenImage(container);
        }

        Image tekenImage(Canvas parent)
        {
            Image img = new Image();
                img.Width = Definition.Size;
                img.Height = Definition.Size;
                img.Stretch = Stretch.Uniform;
                Lib.Controls.SetCenter(img, Definition.Center);
                parent.Children.Add(img);
                return img;
        }
    }
}
