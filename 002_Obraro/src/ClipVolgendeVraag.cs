/*
 * Shows the next-question button on the wheel. Teken loads its active and inactive bitmaps, places
 * and orients the button, hooks its touch handler and starts a TickGenerator that keeps turning
 * it. A touch is reported to the WielManager as index -1, SetActive swaps the bitmap, and
 * Vernietig cleans up the ticker and removes the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Obraro
{
    public class ClipVolgendeVraag : IWisbaar
    {
        public WielManager Wiel;
        TouchImage _imgKnop;
        BitmapImage _bmpActief;
        BitmapImage _bmpInactief;
        TickGenerator _rotatieTicker;
        public double KnopOmloopTijd;
        public double KnopCurCycleTijd;
        public double KnopCurHoek;
        public double KnopDraaiRichting;

        public DefWielVolgendeVraagKnop Definition { get; private set; }

        public ClipVolgendeVraag(WielManager parent, DefWielVolgendeVraagKnop def)
        {
            Wiel = parent;
            Definition = def;
        }

        public void Vernietig()
        {
            Wiel = null;
            _rotatieTicker.RuimOp();
            Definition = null;
            Lib.Controls.Remove(_imgKnop);
        }

        public void Teken(Canvas laag)
        {
            if (Definition != null)
            {
                _bmpActief = Lib.Images.LeesBitmapImage(Definition.PlaatjeActief);
                _bmpInactief = Lib.Images.LeesBitmapImage(Definition.PlaatjeInactief);
                double knopBreedte = Definition.Size;
                _imgKnop = Lib.Images.CreateTouchImage(Definition.PlaatjeActief, knopBreedte, this);
                double knopHoogte = _imgKnop.Height;
                _imgKnop.IsHitTestVisible = true;
                _imgKnop.Source = _bmpActief;
                Lib.Controls.SetCenter(_imgKnop, Definition.Center);
                Lib.Controls.SetOrientation(_imgKnop, Definition.Orientatie);
                _imgKnop.IsHitTestVisible = true;
                _imgKnop.OnwijsActivated += _imgKnop_ObraroActivated;
                laag.Children.Add(_imgKnop);
                StartTurningStarter(Definition.OmloopTijd);
            }
        }

        void _imgKnop_ObraroActivated(object sender, TouchImageEventArgs e)
        {
            var context = TouchImage.GetContext<ClipVolgendeVraag>(sender);
            if (context != null)
                context.Wiel.HandleClipTouch(-1);
        }

        /// <summary>
        /// Does nothing before Teken has created the image.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_imgKnop != null)
            {
                BitmapImage bmp = (value ? _bmpActief : _bmpInactief);
                _imgKnop.Source = bmp;
            }
        }

        /// <summary>
        /// Zero means no rotation and returns before any ticker is made; the sign of omloopTijd
        /// picks the turning direction, and its absolute value is the cycle length in the same
        /// units as the secPart values the ticker passes.
        /// </summary>
        void StartTurningStarter(double omloopTijd)
        {
            if (omloopTijd == 0) return;
            // Any earlier ticker is cleaned up first, so only one drives the button.
            _rotatieTicker = _rotatieTicker.RuimOp();
            KnopOmloopTijd = Math.Abs(omloopTijd);
            KnopDraaiRichting = (omloopTijd) < 0 ? -1 : 1;
            KnopCurHoek = Lib.Controls.GetOrientation(_imgKnop);
            KnopCurCycleTijd = omloopTijd * (KnopCurHoek / 360);

            _rotatieTicker = new TickGenerator(ProcessTurnTick);
            _rotatieTicker.Start();
        }

        void ProcessTurnTick(double secPart)
        {
            KnopCurCycleTijd += secPart;
            // Wraps the elapsed time into one cycle; a loop instead of a single subtraction also
            // handles a tick longer than a full turn.
            while (KnopCurCycleTijd > KnopOmloopTijd)
            {
                KnopCurCycleTijd -= KnopOmloopTijd;
            }
            // Example: a cycle of 8 with the time at 7.8 and a tick of 0.5 gives 8.3, wrapped to
            // 0.3, so the angle is 360 × 0.3 / 8 = 13.5 degrees, or -13.5 when turning the other
            // way.
            KnopCurHoek = KnopDraaiRichting*360* (KnopCurCycleTijd /KnopOmloopTijd) ;
            Lib.Controls.SetOrientation(_imgKnop, KnopCurHoek);
        }
    }
}
