using System;
using System.Windows;

namespace Obraro
{
    /// <summary>ControlFader, fader een control naar de opgegeven Opacity</summary>
    public class ControlFader : AniItemBase
    {
        private double _trgOpacity;
        private double _deltaOpacity;
        private FrameworkElement _ctrl;

        /// <summary>Constructor, dit object wordt via een statische methode aangemaakt</summary>
        private ControlFader(FrameworkElement ctrl, double targetOpacity)
            : base()
        {
            _trgOpacity = targetOpacity;
            _ctrl = ctrl;
        }

        /// <summary>Vernietig het object, stop alle lopende zaken om het netjes af te ronden</summary>
        public override void Vernietig()
        {
            base.Vernietig();
            _ctrl = null;
        }

        /// <summary>
        /// The delta is taken at Start rather than in Create, so opacity changes in between are
        /// counted.
        /// </summary>
        public void Start(double startTijd, double duurInSec, Action callBack)
        {
            _deltaOpacity = _trgOpacity - _ctrl.Opacity;
            DoStart(startTijd, duurInSec, callBack);
        }

        public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
        {
            if (_ctrl != null)
            {
                // Linear: the remaining fraction times the delta is taken off the target. For
                // example, current 0.2, target 1 and progress 0.25 give 1 - 0.75*0.8 = 0.4.
                double vKwadraat = 1 - voortgang;
                _ctrl.Opacity = _trgOpacity - (vKwadraat * _deltaOpacity);
            }

            return base.Tick(voortgang, verstrekenTijd, laatsteTik);
        }
        #region CTOR
        /// <summary>Maak een fader voor een bepaalde control </summary>
        public static ControlFader Create(FrameworkElement ctrl, double targetOpacity)
        {
            // Null for a null control.
            ControlFader ani = null;
            if (ctrl != null)
            {
                ani = new ControlFader(ctrl, targetOpacity); 
            }
            return ani;
        }
        #endregion
    }
}
