/*
 * Runs timed, callback-driven animations on a tick clock. AniItemBase holds the timing: DoStart
 * stores a start delay, a duration and a callback, then starts a TickGenerator. DoTick adds each
 * delta to the elapsed time, turns it into a progress fraction and hands it to the virtual Tick,
 * which subclasses override to change a property. When the duration is reached, or Tick returns
 * true, the item stops, runs EindActie and then the callback. AniStarter's static methods create
 * an engine, start it and return it, and most of them run the callback at once when no engine
 * could be created. ControlFader fades a control's Opacity from its current value to a target.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Surface;
using System.Windows.Media.Media3D;

/* 
 * AniStarter  biedt methods om FrameworkElements te animeren.
 * - fading: animate the Opacity property
 * - MisanorNaar: animate position, size, opacity and orientation property of ScatterViewItemsBasis
 * - CtrlNaar: animate position, size, opacity and orientation property of FrameworkElement
 * 
 * How to use:
 *  - Controls: use AniStarter.CtrlNaar() or AniStarter.StartFading(..)
 *  - ScatterViewItems: use AniStarter.MisanorNaar()
 */


namespace Obraro
{
    public class AniItemBase : IWisbaar
    {
        /// <summary>
        /// Tick source for the running animation; a new one is made on each timed DoStart and
        /// handed to Wisser.RuimOp on stop or Vernietig.
        /// </summary>
        private TickGenerator _klok;

        /// <summary>
        /// Seconds since the animation started; it begins at minus the start delay, so the delay is
        /// used up before progress starts counting.
        /// </summary>
        private double _verstrekenTijd;
        private double _duur;
        private double _startTijd;
        /// <summary>
        /// One-shot completion callback; DoCallBack clears it before calling it.
        /// </summary>
        private Action _callBack;
        /// <summary>
        /// StartActie runs once at the next DoStart and is then cleared; EindActie runs once when
        /// the item stops with callback, before the callback.
        /// </summary>
        public Action StartActie { get; set; } 
        public Action EindActie { get; set; }

        public bool IsAnimating { get; private set; }

        public  AniItemBase()
        {
            this.StartActie = null;
            this.EindActie = null;
        }
        /// <summary>
        /// Tears the item down without any callback: ticking is switched off, the clock is cleaned
        /// up and all pending actions are dropped, so nothing fires later.
        /// </summary>
        public virtual void Vernietig()
        {
            this.IsAnimating = false;
            Obraro.Wisser.RuimOp<TickGenerator>(_klok);
            _callBack = null;

            this.StartActie = null;
            this.EindActie = null;
        }
        public double Duur
        {
            get
            {
                return _duur;
            }
        }
        public double VerstrekenTijd
        {
            get
            {
                return _verstrekenTijd;
            }
        }
        /// <summary>
        /// StartActie runs even when the duration is zero or negative, before the duration is
        /// checked.
        /// </summary>
        protected void DoStart(double startTijd, double duurInSec, Action callBack)
        {
            if (this.StartActie != null)
            {
                this.StartActie();
                this.StartActie = null;
            }
            // The previous clock is passed to Wisser.RuimOp and its return value is kept, so
            // restarting an item goes through cleanup of the old clock first.
            _klok = Obraro.Wisser.RuimOp(_klok);

            if (duurInSec > 0)
            {
                _startTijd = startTijd;
                _duur = duurInSec;
                _callBack = callBack;
                // Example: startTijd 0.5 and duurInSec 2 give _verstrekenTijd -0.5, so the first
                // 0.5 s of ticks only count up to zero.
                this._verstrekenTijd = -1 * _startTijd;
                IsAnimating = true;
                _klok = new TickGenerator(DoTick);
                _klok.Start();
            }
            else
            {
                // With no positive duration there is no clock and IsAnimating is left unchanged;
                // the callback runs at once and EindActie is not run.
                if (callBack != null)
                {
                    callBack();
                }
            }
        }
        /// <summary>
        /// Subclasses apply the animation here; returning true ends the animation early, through
        /// the same Stop(true) path as a natural end.
        /// </summary>
        public virtual Boolean Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
        {
            return laatsteTik; // reguliere implementaties stoppen in de normale volgorde.
        }
        public void Stop()
        {
            DoStop(false);
        }
        public void Stop(bool doCallBack)
        {
            DoStop(doCallBack);
        }

        /// <summary>
        /// Clearing IsAnimating makes any further DoTick a no-op. With doCallBack set, EindActie
        /// and the callback run.
        /// </summary>
        protected virtual void DoStop(bool doCallBack)
        {
            this.IsAnimating = false;
            Obraro.Wisser.RuimOp<TickGenerator>(_klok);
            if (doCallBack)
            {
                DoCallBack();
            }
        }
        protected virtual void PostTick(bool naturalEnd)
        {

        }

        /// <summary>
        /// Example with duur 2, start 0.5 and ticks of 0.25 s: elapsed goes -0.25, 0 (progress 0),
        /// 0.25 (0.125) and so on up to 2.0. There progress is 1, Tick gets laatsteTik true and
        /// Stop(true) runs the end actions. An overshoot such as 2.1 is clamped to progress 1.
        /// </summary>
        private void DoTick(double delta)
        {
            if (this.IsAnimating)
            {
                _verstrekenTijd += delta;
                if (_verstrekenTijd >= 0)
                {
                    var voortg = _verstrekenTijd / _duur;
                    voortg = Math.Min(1.0, voortg);
                    var naturalStop = _verstrekenTijd >= _duur;
                    var forceStop = Tick(voortg, _verstrekenTijd, naturalStop);
                    if (naturalStop || forceStop)
                    {
                        /* close and do callback */
                        Stop(true);
                    }
                }
            }
        }
        /// <summary>
        /// EindActie runs before the callback. The callback is copied and the field cleared before
        /// the call, so a callback that calls DoStart again on this item keeps its newly stored
        /// callback.
        /// </summary>
        private void DoCallBack()
        {
            if (this.EindActie != null)
            {
                this.EindActie();
                this.EindActie = null;
            }
            if (_callBack != null)
            {
                var callBack = _callBack;
                _callBack = null;
                callBack();
            }
        }
    }

    public static class AniStarter
    {
        /// <summary>
        /// Maakt ticks, tot VerstrekenTijd >= duurInSec, met waarde VerstreketTijd / duurInSec
        /// methode keert direct terug.
        /// </summary>
        public static DuurTicker StartFunctieAnimatie(Action<Double> tickFunctie, Double startTijd, Double duurInSec, Action callback)
        {
            // Runs DuurTicker.Start with the given delay and duration, and returns the ticker to
            // the caller while the ticks keep coming.
            DuurTicker ticker = new DuurTicker(tickFunctie);
            ticker.Start(startTijd, duurInSec, callback);
            return ticker;
        }

        /// <param name="duurInSec">Als duur kleiner of gelijk is aan 0, dan wordt direct actie en callback uitgevoerd.</param>
        /// <returns>Null, als actie direct is uitgevoerd. Anders een WachtTicker.</returns>
        public static WachtTicker StartWachtTijd(Double duurInSec, Action actie, Action callBack)
        {
            WachtTicker ticker = null;
            // A positive duration gives a WachtTicker started with no delay; otherwise actie and
            // then callBack run right away and null is returned.
            if (duurInSec > 0)
            {
                ticker = new WachtTicker(actie);
                ticker.Start(0, duurInSec, callBack);
            }
            else
            {
                if (actie != null)
                    actie();
                if (callBack != null)
                    callBack();
            }
            return ticker;
        }

        /// <param name="duurInSec">Als duur kleiner of gelijk is aan 0, dan wordt direct actie en callback uitgevoerd.</param>
        /// <returns>Null, als actie direct is uitgevoerd. Anders een WachtTicker.</returns>
        public static WachtTicker StartWachtTijd(Double duurInSec, Action actie)
        {
            return StartWachtTijd(duurInSec, actie, null);
        }

        /// <param name="duurInSec">Als duur kleiner of gelijk is aan 0, dan wordt direct actie en callback uitgevoerd.</param>
        /// <returns>Null, als actie direct is uitgevoerd. Anders een WachtTicker.</returns>
        public static WachtTicker StartWachtTijd(Double duurInSec, Action<Action> actie, Action callBack)
        {
            // In this overload an immediate run passes callBack to actie instead of calling it, so
            // actie decides when or whether the callback runs. With a null actie the callback does
            // not run.
            WachtTicker ticker = null;
            if (duurInSec > 0)
            {
                ticker = new WachtTicker(actie);
                ticker.Start(0, duurInSec, callBack);
            }
            else
            {
                if (actie != null)
                    actie(callBack);
            }
            return ticker;
        }

        public static ControlFader StartFading(FrameworkElement ctrl, Double targetOpacity, Double startTijd, Double duurInSec, Action callback)
        {
            // Create gives null for a null control; the callback is then called at once so a chain
            // of animations still continues, and null is returned.
            ControlFader fader = ControlFader.Create(ctrl, targetOpacity);
            if (fader != null)
                fader.Start(startTijd, duurInSec, callback);
            else if (callback != null)
                callback();
            return fader;
        }

        public static ImageFader FadeToImage(System.Windows.Controls.Image ctrl, ImageSource src, double newOpacity, double startTijd, double tijdInSec, Action callback)
        {
            ImageFader fader = ImageFader.Create(ctrl, src, newOpacity);
            if (fader != null)
                fader.Start(startTijd, tijdInSec, callback);
            else if (callback != null)
                callback();
            return fader;
        }
        public static MisanorEngine MisanorNaar(ScatterViewItemBasis misanor, Point targetCenter, Double targetOrientatie, Double targetBreedte, Double targetOpacity, Double startTijd, Double tijdInSec, Action callback)
        {
            MisanorEngine engine = MisanorEngine.Create(misanor, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            if (engine != null)
                engine.Start(startTijd, tijdInSec, callback);
            return engine;
        }

        /// <summary>
        /// Returns the engine without starting it, for callers that start it themselves.
        /// </summary>
        public static MisanorEngine CreateMisanorNaar(ScatterViewItemBasis misanor, Point targetCenter, Double targetOrientatie, Double targetBreedte, Double targetOpacity)
        {
            return MisanorEngine.Create(misanor, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
        }

        public static CtrlVerplaats CtrlNaar(FrameworkElement ctrl, Point targetCenter, Double targetOrientatie, Double targetBreedte, Double targetOpacity, Double startTijd, Double tijdInSec, Action callback)
        {
            CtrlVerplaats engine = null;
            if (ctrl != null)
            { 
                // The targets are gathered in a feeder and the feeder overload does the
                // create-and-start.
                CtrlVerplaatsFeeder feeder = new CtrlVerplaatsFeeder(ctrl)
                {
                    TargetCenter = targetCenter,
                    TargetOrientatie = targetOrientatie,
                    TargetBreedte = targetBreedte,
                    TargetOpacity = targetOpacity
                };
                engine = CtrlNaar(feeder, startTijd, tijdInSec, callback);
            }
            return engine;
        }

        public static CtrlVerplaats CtrlNaar(CtrlVerplaatsFeeder feeder, Double startTijd, Double tijdInSec, Action callback)
        {
            // Null from Create leads to an immediate callback, as in StartFading.
            CtrlVerplaats engine = CtrlVerplaats.Create(feeder);
            if (engine != null)
                engine.Start(startTijd, tijdInSec, callback);
            else if (callback != null)
                callback();
            return engine;
        }

        public static CtrlMoveToControl CtrlNaarCtrl(FrameworkElement ctrl, FrameworkElement targetControl, Point targetCenter, Double targetOrientatie, Double targetBreedte, Double targetOpacity, Double startTijd, Double tijdInSec, Action callback)
        {
            CtrlMoveToControl engine = CtrlMoveToControl.Create(ctrl, targetControl, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            if (engine != null)
                engine.Start(startTijd, tijdInSec, callback);
            else if (callback != null)
                callback();
            return engine;
        }

        public static CtrlMoveToMISANOR CtrlNaarMISANOR(FrameworkElement ctrl, ScatterViewItemBasis targetMISANOR, Point targetCenter, Double targetOrientatie, Double targetBreedte, Double targetOpacity, Double startTijd, Double tijdInSec, Action callback)
        {
            CtrlMoveToMISANOR engine = CtrlMoveToMISANOR.Create(ctrl, targetMISANOR, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            if (engine != null)
                engine.Start(startTijd, tijdInSec, callback);
            else if (callback != null)
                callback();
            return engine;
        }

        public static CtrlMoveInTempLayer CtrMoveInLayer(FrameworkElement ctrl, FrameworkElement targetControl, Canvas animatieCanvas, Point targetCenter, Double targetOrientatie, Double targetBreedte, Double targetOpacity, Double startTijd, Double tijdInSec, Action callback)
        {
            CtrlMoveInTempLayer engine = CtrlMoveInTempLayer.Create(ctrl, targetControl, animatieCanvas, targetCenter, targetOrientatie, targetBreedte, targetOpacity);
            if (engine != null)
                engine.Start(startTijd, tijdInSec, callback);
            else if (callback != null)
                callback();
            return engine;
        }
    }

    public class ControlFader : AniItemBase, IWisbaar
    {
        /// <summary>
        /// The opacity distance is fixed at Start, so Tick interpolates from the opacity the
        /// control had at that moment.
        /// </summary>
        private Double _trgOpacity;
        private Double _deltaOpacity;
        private FrameworkElement _ctrl;

        /// <summary>
        /// Private constructor: instances come only from Create, which refuses a null control.
        /// </summary>
        private ControlFader(FrameworkElement ctrl, Double targetOpacity)
        {

            this._trgOpacity = targetOpacity;
            this._ctrl = ctrl;
        }

        public override void Vernietig()
        {
            base.Vernietig();
            // Dropping the control makes any later Tick leave it untouched.
            this._ctrl = null;
        }



        public void Start(Double startTijd, Double duurInSec, Action callBack)
        {
            // Example: current opacity 0.2 and target 1.0 give a delta of 0.8.
            _deltaOpacity = this._trgOpacity - this._ctrl.Opacity;

            DoStart(startTijd, duurInSec, callBack);
        }

        public override Boolean Tick(Double voortgang, Double verstrekenTijd, bool laatsteTik)
        {
            if (_ctrl != null)
            {
                var dvw = 1 - voortgang;
                // With delta 0.8 and target 1.0: progress 0 gives 0.2, progress 0.5 gives 0.6 and
                // progress 1 gives exactly the target 1.0.
                _ctrl.Opacity = _trgOpacity - (dvw * _deltaOpacity);
            }
            return base.Tick(voortgang, verstrekenTijd, laatsteTik);
        }


        public static ControlFader Create(FrameworkElement ctrl, Double targetOpacity)
        {
            ControlFader fader = null;
            if (ctrl != null)
                fader = new ControlFader(ctrl, targetOpacity);
            return fader;
        }
    }
}
