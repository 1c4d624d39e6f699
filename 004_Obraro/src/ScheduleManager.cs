/*
 * Runs timed actions off one shared one-second clock. A hidden FrameworkElement animates a
 * dependency property from 0 to 1 every second, and each change raises Tick; every pending wait
 * and every running action subscribes to it. ScheduleAction links actions into a chain, waits the
 * given time on the first one, then starts it. Each action starts its successor through
 * ReadyForNextAction and is closed after Completed. The clock runs while at least one wait or
 * action is registered and stops when both lists are empty.
 */
using System;
using System.Collections.Generic;
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using System.Windows;
using System.Windows.Media.Animation;

namespace Obraro
{

    // argumenten voor scheduled actions
    public class SchedularTickEventArgs : EventArgs
    {
        /// <summary>
        /// Current clock fraction within the running second, from 0 to 1.
        /// </summary>
        public readonly double SecPart;
        public SchedularTickEventArgs(double curSecPart)
        {
            SecPart = curSecPart;
        }
    }

    public class ScheduleManager
    {
        /// <summary>
        /// The WPF animation system drives the timing: each change of SecPart calls SecPartChanged,
        /// which raises Tick with the new value.
        /// </summary>
        private class ScheduleKlok : FrameworkElement
        {
            public event EventHandler<SchedularTickEventArgs> Tick;

            protected virtual void onTick(SchedularTickEventArgs e)
            {
                if (Tick != null)
                    Tick(this, e);
            }

            #region Eigenschap ticker
            /// <summary>
            /// Attached property defaulting to 1. Its change callback is how each animation frame
            /// reaches the Tick subscribers.
            /// </summary>
            public static readonly DependencyProperty SecPartProperty = DependencyProperty.RegisterAttached(
                "SecPart", typeof(double), typeof(ScheduleKlok), new PropertyMetadata((double)1, SecPartChanged));
            static void SecPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
            {
                if (obj is ScheduleKlok)
                    ((ScheduleKlok)obj).ProcessSecPartChanged(args);
            }
            private void ProcessSecPartChanged(DependencyPropertyChangedEventArgs args)
            {
                double curSecPart = (double)args.NewValue;
                this.onTick(new SchedularTickEventArgs(curSecPart));
            }
            #endregion

            DoubleAnimation _animation = null;
            /// <summary>
            /// Starts the endless one-second animation from 0 to 1 once; calling this again while
            /// it runs does nothing.
            /// </summary>
            public void StartKlok()
            {
                if (_animation == null)
                {
                    _animation = new DoubleAnimation();
                    _animation.From = 0;
                    _animation.To = 1;
                    _animation.Duration = TimeSpan.FromSeconds(1);// duur van een cyclus
                    _animation.RepeatBehavior = RepeatBehavior.Forever;
                    this.BeginAnimation(SecPartProperty, _animation);
                }
            }

            public void StopKlok()
            {
                if (_animation != null)
                {
                    // Passing null removes the animation, so SecPart stops changing and no more
                    // Ticks are raised.
                    this.BeginAnimation(SecPartProperty, null);
                    _animation = null;
                }
            }
            public double SecPart
            {
                get
                {
                    return (double)GetValue(SecPartProperty);
                }
            }
        }

        /// <summary>
        /// A pending wait that counts elapsed seconds from clock ticks and calls its callback once
        /// the wait is exceeded.
        /// </summary>
        private class ScheduleItem
        {
            public fTijdVerstreken CallBackTijdVerstreken { get; set; }
            public IActionItem ActionItemObject { get; set; }

            private double _prevSecPart = 0;
            /// <summary>
            /// A negative wait means nothing is pending, and DoTick then ignores ticks.
            /// </summary>
            private double _wachttijd = -1;
            private double _verstreken = 0;

            // constructor
            public ScheduleItem(double klokSecPart, double wachttijd, fTijdVerstreken callBackTijdVerstreken, IActionItem actionItem)
            {
                CallBackTijdVerstreken = callBackTijdVerstreken;
                ActionItemObject = actionItem;

                _prevSecPart = klokSecPart;
                _verstreken = 0;
                _wachttijd = wachttijd;
            }

            /// <summary>
            /// If duur is more than the time still left, it becomes the new total wait, compared
            /// against the time already elapsed.
            /// </summary>
            public void VerhoogWachtTijd(double duur)
            {
                if (duur > (_wachttijd - _verstreken))
                    _wachttijd = duur;
            }

            // tick
            public void DoTick(object sender, SchedularTickEventArgs e)
            {
                if (_wachttijd >= 0)
                {
                    // diffentie bepalen, afvangen overloop
                    var diff = (e.SecPart - _prevSecPart);
                    // The clock restarts at 0 each second, so a negative step means it wrapped.
                    // For example, a previous value of 0.9 and a current value of 0.1 give -0.8 +
                    // 1 = 0.2 seconds.
                    if (diff < 0)
                        diff++;

                    // update schedule-variabele
                    _prevSecPart = e.SecPart;
                    _verstreken += diff;
                    // The comparison is strictly greater, so a wait of 0 fires on the first tick
                    // that advances the clock. Setting the wait to -1 before the callback makes it
                    // fire only once.
                    if (_verstreken > _wachttijd)
                    {
                        // trigger
                        _wachttijd = -1;
                        CallBackTijdVerstreken(this);
                    }
                }
            }
        }
        
        List<ScheduleItem> _scheduledItems = new List<ScheduleItem>();
        List<IActionItem> _activatedItems = new List<IActionItem>();
        ScheduleKlok _klok = new ScheduleKlok();
        
        // public
        public void MisanorMoveTo(ScatterViewItem misanor, double tijdInSec, Point endCenter, double endOrientation, double endOpacity, double endWidth, double endHeight, Action callBack)
        {
            MisanorMoveTo(misanor, 0, tijdInSec, endCenter, endOrientation, endOpacity, endWidth, endHeight, callBack);
        }

        /// <summary>
        /// Sets every end value, so all five properties are animated; startTijd becomes the
        /// action's StartTijd.
        /// </summary>
        public void MisanorMoveTo(ScatterViewItem misanor, double startTijd, double tijdInSec, Point endCenter, double endOrientation, double endOpacity, double endWidth, double endHeight, Action callBack)
        {
            var item = new MisanorAnimationAction(misanor);
            item.StartTijd = startTijd;
            item.Duur = tijdInSec;
            item.EndCenter = endCenter;
            item.EndOrientation = endOrientation;
            item.EndOpacity = endOpacity;
            item.EndWidth = endWidth;
            item.EndHeight = endHeight;
            ScheduleAction(item, callBack);
        }

        /// <summary>
        /// The end orientation is the element's current orientation plus the delta, read when this
        /// method is called rather than when the action starts.
        /// </summary>
        public void DoRotatie(FrameworkElement element, double deltaOrientatie, double tijdInSec, Action vervolg)
        {
            var curOrientatie = Lib.Controls.GetOrientation(element);
            var item = new ElementAnimationAction(element);
            item.Duur = tijdInSec;
            item.EndOrientation = curOrientatie + deltaOrientatie;
            ScheduleAction(item, vervolg);
        }

        public void DoRotatie(ScatterViewItemBasis misanor, double deltaOrientatie, double tijdInSec, Action vervolg)
        {
            // A null item or a non-positive time skips the animation and calls vervolg
            // synchronously.
            if (misanor != null && tijdInSec > 0)
            {
                var curOrientatie = misanor.Orientation;
                var item = new MisanorAnimationAction(misanor);
                item.Duur = tijdInSec;
                item.EndOrientation = curOrientatie + deltaOrientatie;
                ScheduleAction(item, vervolg);
            }
            else
            {
                // geef direct controle door naar volgende functie
                if (vervolg != null)
                    vervolg();
            }
        }

        public void DoFadeOut(ScatterViewItem misanor, double tijdInSec, Action callBack)
        {
            var item = new MisanorAnimationAction(misanor);
            item.Duur = tijdInSec;
            item.EndOpacity = 0;
            ScheduleAction(item, callBack);
        }
        
        /// <summary>
        /// Opacity follows FadeOutLogic from 1 down to 0, whatever the element's opacity was
        /// beforehand.
        /// </summary>
        public void DoFadeOut(FrameworkElement element, double tijdInSec, Action vervolg)
        {
            var item = new ElementFunctionAction(element, FadeOutLogic);
            item.Duur = tijdInSec;
            ScheduleAction(item, vervolg);
        }

        /// <summary>
        /// The delay comes from the action's StartTijd, not from the schedule wait. The action
        /// itself does nothing, so only callBack has an effect.
        /// </summary>
        public void DoWacht(double tijdInSec, Action callBack)
        {
            var f = new Action(() => { });
            var item = new SingleAction(f);
            item.StartTijd = tijdInSec;
            ScheduleAction(item, callBack);
        }
        
        public void DoElementTickFunctie(FrameworkElement element, fProcessFunctionElement func, double tijdInSec, Action vervolg)
        {
            var item = new ElementFunctionAction(element, func);
            item.Duur = tijdInSec;
            ScheduleAction(item, vervolg);
        }

        private static void FadeOutLogic(double value, FrameworkElement element)
        {
            // A value of 0.25 gives an opacity of 0.75.
            element.Opacity = 1 - value;
        }

        /// <summary>
        /// The clock stops first so that no tick fires during teardown.
        /// </summary>
        public void StopAll()
        {
            // stop klok
            _klok.StopKlok();

            // stop geactiveerde items en klaarzettende items
            while (_scheduledItems.Count > 0)
                DoReleaseScheduleItem(_scheduledItems[0]);

            // This loop advances only because closing an item reaches the Closed handler set in
            // DoStartAction, which removes the item from _activatedItems.
            while (_activatedItems.Count > 0)
                _activatedItems[0].Close();
        }

        private delegate void fTijdVerstreken(ScheduleItem item);
        /// <summary>
        /// Starts the clock if needed and registers a wait measured from the current clock
        /// fraction. When the wait runs out, DoStartAction starts the action.
        /// </summary>
        ScheduleItem DoScheduleItem(double wachttijd, IActionItem actionItem)
        {
            _klok.StartKlok();
            var item = new ScheduleItem(_klok.SecPart, wachttijd, DoStartAction, actionItem);
            _scheduledItems.Add(item);
            _klok.Tick += item.DoTick;
            return item;
        }

        /// <summary>
        /// The action is started before the wait item is released, so _activatedItems is non-empty
        /// when KlokKanGestopt is checked and the clock keeps running. Unsubscribing during the
        /// Tick that called this does not affect that Tick, because the event's delegate was read
        /// before it was raised.
        /// </summary>
        void DoStartAction(ScheduleItem item)
        {
            // tijdelijke opslag
            var actionItem = item.ActionItemObject;

            // opzetten item
            DoStartAction(actionItem);

            // schedule-item vrijgeven
            DoReleaseScheduleItem(item);
        }
        
        void DoStartAction(IActionItem item)
        {
            // opzetten item
            _activatedItems.Add(item);
            // Each chained successor is started the same way once this action reports that it is
            // ready.
            item.ReadyForNextAction += (sender, e)
                =>
                {
                    // start volgende actie
                    DoNextAction(e.NextAction);
                };
            // On completion the continuation runs first, and then the action is closed, which
            // releases it through the Closed handler below.
            item.Completed += (sender, e)
                =>
                {
                    // verwerk actie
                    DoCompleteAction(sender as IActionItem);
                };
            item.Closed += (sender, e) =>
            {
                DoReleaseActionItem(sender as IActionItem);
            };

            // From here the action receives clock ticks until DoReleaseActionItem unsubscribes it.
            _klok.Tick += item.DoTick;

            // start wachttijd
            item.StartAction(_klok.SecPart);
        }
        
        void DoNextAction(IActionItem nextAction)
        {
            if (nextAction != null)
            {
                // opzetten item
                DoStartAction(nextAction);
            }
        }

        void DoCompleteAction(IActionItem item)
        {
            if (item != null)
            {
                // start afsluiting
                item.StartVervolg();

                // ruim op
                item.Close();
            }
        }

        /// <summary>
        /// Clears the item's references before removing it, and stops the clock once no waits or
        /// actions remain.
        /// </summary>
        void DoReleaseScheduleItem(ScheduleItem item)
        {
            // sla callback op
            item.ActionItemObject = null;
            item.CallBackTijdVerstreken = null;

            // stop items
            _scheduledItems.Remove(item);

            // onregister item
            _klok.Tick -= item.DoTick;

            // stop klok
            if (KlokKanGestopt())
                _klok.StopKlok();
        }

        void DoReleaseActionItem(IActionItem item)
        {
            if (item != null)
            {
                // stop items
                _activatedItems.Remove(item);

                // onregister item
                _klok.Tick -= item.DoTick;

                // stop klok
                if (KlokKanGestopt())
                    _klok.StopKlok();
            }
        }

        bool KlokKanGestopt()
        {
            return (_scheduledItems.Count == 0 && _activatedItems.Count == 0);
        }
        
        /// <summary>
        /// These overloads default the wait to 0 and the close function to null, then forward to
        /// the array form at the end.
        /// </summary>
        public void ScheduleAction(IActionItem actie)
        {
            ScheduleAction(0, new IActionItem[] { actie }, null);
        }

        public void ScheduleAction(IActionItem actie, Action sluitFunctie)
        {
            ScheduleAction(0, new IActionItem[] { actie }, sluitFunctie);
        }

        public void ScheduleAction(double wachttijd, IActionItem actie)
        {
            ScheduleAction(wachttijd, new IActionItem[] { actie }, null);
        }

        public void ScheduleAction(double wachttijd, IActionItem actie, Action sluitFunctie)
        {
            ScheduleAction(wachttijd, new IActionItem[] { actie }, sluitFunctie);
        }

        public void ScheduleAction(double wachttijd, IActionItem[] acties)
        {
            ScheduleAction(wachttijd, acties, null);
        }

        public void ScheduleAction(IActionItem[] acties)
        {
            ScheduleAction(0, acties, null);
        }

        /// <summary>
        /// A positive wait wraps f in a SingleAction. Otherwise f runs right away on the caller's
        /// thread, before this method returns.
        /// </summary>
        public void ScheduleAction(double wachttijd, Action f)
        {
            if (wachttijd > 0)
            {
                var A = new fSingleAction
                (
                    delegate(object a)
                    { 
                        f.Invoke();
                    }
                );
                var Z =  new SingleAction(A, null);

                ScheduleAction(wachttijd, Z, null);
            }
            else
            {
                if (f != null)
                    f.Invoke();
            }
        }

        /// <summary>
        /// Only the first action passes through the wait; each later one is started by its
        /// predecessor. For acties A, B and C with a sluitFunctie, A→B→C are linked and
        /// sluitFunctie runs after C. Null or empty acties with a sluitFunctie become a plain wait
        /// that then calls it; without one, nothing is scheduled.
        /// </summary>
        public void ScheduleAction(double wachttijd, IActionItem[] acties, Action sluitFunctie)
        {
            // controles
            if (acties != null && acties.Length > 0)
            {
                // bepalen startactie
                var startAction = acties[0];
                IActionItem oudeActie = null;

                // acties aan elkaar plakken
                foreach (var nwActie in acties)
                {
                    if (oudeActie != null)
                        oudeActie.SetNextAction(nwActie);
                    oudeActie = nwActie;
                }
                if (sluitFunctie != null)
                {
                    // sluitscriptie laden aan het eind van de laatst bekende anim item geladen
                    if (oudeActie.NextFunctie == null)
                    {
                        oudeActie
                            .NextFunctie = new fActieVoltooid
                                (
                                    (IActionItem a)
                                    =>
                                    {
                                        sluitFunctie();
                                    }
                                );
                    }
                    else
                    {
                        var A = new fSingleAction
                        (
                            delegate(object a)
                            {
                                sluitFunctie();
                            }
                        );
                        var Z =  new SingleAction(A, null);

                        oudeActie.SetNextAction(Z);
                    }
                }

                // het eerste item toevoegen aan de lijst met wachttijd
                DoScheduleItem(wachttijd, startAction);
            }
            else
            {
                // geen items dit wordt een zuivere wachttijd actie, sluitfunctie moet verplicht zijn
                if (sluitFunctie != null)
                    DoScheduleItem(wachttijd, new SingleAction(new fSingleAction(a => sluitFunctie()), null));
            }
        }
    }
}
