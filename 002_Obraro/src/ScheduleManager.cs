/*
 * Runs ActionItems on a shared clock. A WPF DoubleAnimation repeats 0 to 1 every second on
 * ScheduleKlok.SecPart, and each change of that value raises Tick. ScheduleAction links an array
 * of actions into a chain, attaches the closing callback to the last one, and wraps the first in a
 * ScheduleItem that adds up tick time until its wait has passed. The action then starts and
 * follows Tick. ReadyForNextAction starts the next action in the chain, Completed runs
 * StartVervolg and closes the action, and Closed unsubscribes it. The clock runs only while a
 * ScheduleItem or an active action exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TortaRio;
using System.Windows.Media.Animation;

namespace Obraro
{
    public class ScheduleManager
    {
        /// <summary>
        /// Passes a StartTijd of 0 to the full overload; the schedule wait is 0 in both overloads.
        /// </summary>
        public void MisanorMoveTo(ScatterViewItem misanor, double tijdInSec, Point endCenter, double endOrientation, double endOpacity, double endWidth, double endHeight, Action callBack)
            => MisanorMoveTo(misanor, 0, tijdInSec, endCenter, endOrientation, endOpacity, endWidth, endHeight, callBack);
        public void MisanorMoveTo(ScatterViewItem misanor, double startTijd, double tijdInSec, Point endCenter, double endOrientation, double endOpacity, double endWidth, double endHeight, Action callBack)
        {
            MisanorAnimationAction actie = new MisanorAnimationAction(misanor)
            {
                StartTijd = startTijd,
                Duur = tijdInSec,
                EndCenter = endCenter,
                EndOrientation = endOrientation,
                EndOpacity = endOpacity,
                EndWidth = endWidth,
                EndHeight = endHeight
            };
            this.ScheduleAction(actie, callBack);
        }
        public void DoRotatie(FrameworkElement element, double deltaOrientatie, double tijdInSec, Action vervolg)
        {
            // The delta is added to the current orientation, so the rotation is relative.
            double orientatie = element.GetOrientation();
            ElementAnimationAction actie = new ElementAnimationAction(element)
            {
                Duur = tijdInSec,
                EndOrientation = orientatie + deltaOrientatie
            };
            this.ScheduleAction(actie, vervolg);
        }
        public void DoRotatie(ScatterViewItemBasis misanor, double deltaOrientatie, double tijdInSec, Action vervolg)
        {
            // A null item or a non-positive time skips the animation and calls vervolg at once.
            if ((misanor != null) && (tijdInSec > 0))
            {
                double orientatie = misanor.Orientation;
                MisanorAnimationAction actie = new MisanorAnimationAction(misanor) { Duur = tijdInSec, EndOrientation = orientatie + deltaOrientatie };
                this.ScheduleAction(actie, vervolg);
            }
            else
            {
                vervolg?.Invoke();
            }
        }
        public void DoFadeOut(ScatterViewItem misanor, double tijdInSec, Action callBack)
        {
            MisanorAnimationAction actie = new MisanorAnimationAction(misanor)
            {
                Duur = tijdInSec,
                EndOpacity = 0
            };
            this.ScheduleAction(actie, callBack);
        }
        public void DoFadeOut(FrameworkElement element, double tijdInSec, Action vervolg)
        {
            // FadeOutLogic sets opacity to 1 − value, so value 0.25 gives 0.75 whatever the
            // element's opacity was before.
            ElementFunctionAction actie = new ElementFunctionAction(element, FadeOutLogic)
            {
                Duur = tijdInSec
            };
            this.ScheduleAction(actie, vervolg);
        }
        public void DoWacht(double tijdInSec, Action callBack)
        {
            // The delay is carried by the StartTijd of a SingleAction that does nothing, not by
            // the schedule wait; callBack is attached as its closing function.
            Action callBackWrapper = () => { };
            SingleAction actie = new SingleAction(callBackWrapper) { StartTijd = tijdInSec };
            this.ScheduleAction(actie, callBack);
        }
        public void DoElementTickFunctie(FrameworkElement element, fProcessFunctionElement func, double tijdInSec, Action vervolg)
        {
            ElementFunctionAction actie = new ElementFunctionAction(element, func)
            {
                Duur = tijdInSec
            };
            this.ScheduleAction(actie, vervolg);
        }
        private static void FadeOutLogic(double value, FrameworkElement element)
        {
            element.Opacity = 1 - value;
        }
        public void StopAll()
        {
            // Stopping the clock first means no Tick arrives while items are being released.
            _klok.StopKlok();
            while (_scheduledItems.Count > 0)
            {
                this.DoReleaseScheduleItem(_scheduledItems[0]);
            }
            while (_activatedItems.Count > 0)
            {
                // Only DoReleaseActionItem removes items from _activatedItems, through the Closed
                // handler. This loop ends only as each Close raises Closed.
                _activatedItems[0].Close();
            }
        }
        List<ScheduleItem> _scheduledItems = new List<ScheduleItem>();
        List<IActionItem> _activatedItems = new List<IActionItem>();
        ScheduleKlok _klok = new ScheduleKlok();
        private ScheduleItem DoScheduleItem(double wachttijd, IActionItem actionItem)
        {
            // StartKlok does nothing when the clock is already running. The current SecPart
            // becomes the item's baseline for measuring elapsed time.
            _klok.StartKlok();
            ScheduleItem item = new ScheduleItem(_klok.SecPart, wachttijd, DoStartAction, actionItem);
            _scheduledItems.Add(item);
            _klok.Tick += item.DoTick;
            return item;
        }
        private void DoStartAction(ScheduleItem item)
        {
            IActionItem actionItem = item.ActionItemObject;
            DoStartAction(actionItem);
            // Releasing the ScheduleItem unsubscribes it from Tick, so it cannot fire again.
            DoReleaseScheduleItem(item);
        }
        private void DoStartAction(IActionItem item)
        {
            _activatedItems.Add(item);
            // The handlers are attached before StartAction so that events raised during the start
            // are still handled.
            item.ReadyForNextAction += (sender, e) => this.DoNextAction(e.NextAction);
            item.Completed += (sender, e) => this.DoCompleteAction(sender as IActionItem);
            item.Closed += (sender, e) => this.DoReleaseActionItem(sender as IActionItem);
            _klok.Tick += item.DoTick;
            item.StartAction(_klok.SecPart);
        }
        private void DoNextAction(IActionItem nextAction)
        {
            if (nextAction != null)
            {
                DoStartAction(nextAction);
            }
        }
        private void DoCompleteAction(IActionItem item)
        {
            if (item != null)
            {
                item.StartVervolg();
                item.Close();
            }
        }
        private delegate void fTijdVerstreken(ScheduleItem item);
        private class ScheduleItem
        {
            public fTijdVerstreken CallBackTijdVerstreken
            {
                get;
                set;
            }
            public IActionItem ActionItemObject
            {
                get;
                set;
            }
            private double _prevSecPart = 0;
            /// <summary>
            /// −1 marks an item whose wait has already fired; later ticks skip it.
            /// </summary>
            private double _wachttijd = -1;
            private double _verstreken = 0;
            public ScheduleItem(double klokSecPart, double wachttijd, fTijdVerstreken callBackTijdVerstreken, IActionItem actionItem)
            {
                this.CallBackTijdVerstreken = callBackTijdVerstreken;
                this.ActionItemObject = actionItem;
                _prevSecPart = klokSecPart;
                _verstreken = 0;
                _wachttijd = wachttijd;
            }
            public void VerhoogWachtTijd(double duur)
            {
                if (duur > _wachttijd - _verstreken)
                {
                    _wachttijd = duur;
                }
            }
            public void DoTick(object sender, SchedularTickEventArgs e)
            {
                if (_wachttijd >= 0)
                {
                    // SecPart restarts at 0 every second, so a negative difference means it
                    // wrapped. For example, 0.9 then 0.1 gives −0.8 + 1 = 0.2 seconds. Gaps of a
                    // second or more between ticks are not counted in full.
                    double deltaSecPart = e.SecPart - _prevSecPart;
                    if (deltaSecPart < 0)
                    {
                        deltaSecPart = deltaSecPart + 1;
                    }
                    _prevSecPart = e.SecPart;
                    _verstreken = _verstreken + deltaSecPart;
                    // The comparison is strict, so a wait of 0 fires on the first tick after any
                    // time has passed.
                    if (_verstreken > _wachttijd)
                    {
                        // The item is marked as fired before the callback, which releases it
                        // within this tick.
                        _wachttijd = -1;
                        this.CallBackTijdVerstreken(this);
                    }
                }
            }
        }
        private void DoReleaseScheduleItem(ScheduleItem item)
        {
            // References are cleared so a released item keeps neither the action nor the callback.
            item.ActionItemObject = null;
            item.CallBackTijdVerstreken = null;
            _scheduledItems.Remove(item);
            _klok.Tick -= item.DoTick;
            if (KlokKanGestopt())
            {
                _klok.StopKlok();
            }
        }
        private void DoReleaseActionItem(IActionItem item)
        {
            if (item != null)
            {
                _activatedItems.Remove(item);
                _klok.Tick -= item.DoTick;
                if (KlokKanGestopt())
                {
                    _klok.StopKlok();
                }
            }
        }
        private bool KlokKanGestopt()
            => ((_scheduledItems.Count == 0) && (_activatedItems.Count == 0));
        public void ScheduleAction(IActionItem actie)
            => this.ScheduleAction(0, new IActionItem[] { actie }, null);

        public void ScheduleAction(IActionItem actie, Action sluitFunctie)
            => this.ScheduleAction(0, new IActionItem[] { actie }, sluitFunctie);

        public void ScheduleAction(double wachttijd, IActionItem actie)
            => this.ScheduleAction(wachttijd, new IActionItem[] { actie }, null);

        public void ScheduleAction(double wachttijd, IActionItem actie, Action sluitFunctie)
            => this.ScheduleAction(wachttijd, new IActionItem[] { actie }, sluitFunctie);

        public void ScheduleAction(double wachttijd, IActionItem[] acties)
            => this.ScheduleAction(wachttijd, acties, null);

        public void ScheduleAction(IActionItem[] acties)
            => this.ScheduleAction(0, acties, null);

        public void ScheduleAction(double wachttijd, Action f)
        {
            if (wachttijd > 0)
            {
                // A positive wait wraps f in a SingleAction. Otherwise f runs synchronously, and a
                // null f does nothing.
                ScheduleAction(wachttijd, new IActionItem[] { new SingleAction(a => f(), null) }, null);
            }
            else
            {
                f?.Invoke();
            }
        }
        public void ScheduleAction(double wachttijd, IActionItem[] acties, Action sluitFunctie)
        {
            if ((acties != null) && (acties.Length > 0))
            {
                IActionItem ret = acties[0];
                IActionItem prev = null;
                // For [A, B, C] this links A→B→C. Only A is scheduled, and B and C start through
                // ReadyForNextAction.
                foreach (IActionItem actie in acties)
                {
                    if (prev != null)
                    {
                        prev.SetNextAction(actie);
                    }
                    prev = actie;
                }
                if (sluitFunctie != null)
                {
                    // When the last action has no NextFunctie, sluitFunctie becomes it. Otherwise
                    // an extra SingleAction is appended so the existing NextFunctie is kept.
                    if (prev.NextFunctie == null)
                    {
                        prev.NextFunctie = (a) => sluitFunctie();
                    }
                    else
                    {
                        prev.SetNextAction(new SingleAction((a) => sluitFunctie(), null));
                    }
                }
                this.DoScheduleItem(wachttijd, ret);
            }
            else
            {
                // A null or empty array still runs sluitFunctie after the wait; with no
                // sluitFunctie as well, nothing is scheduled.
                if (sluitFunctie != null)
                {
                    this.DoScheduleItem(wachttijd, new SingleAction((a) => sluitFunctie(), null));
                }
            }
        }
        /// <summary>
        /// Derives from FrameworkElement so it can run an animation on its own dependency property.
        /// </summary>
        private class ScheduleKlok : FrameworkElement
        {
            public event EventHandler<SchedularTickEventArgs> Tick;
            protected virtual void onTick(SchedularTickEventArgs e)
            {
                if (Tick != null)
                {
                    Tick(this, e);
                }
            }
            DoubleAnimation _animation = null;
            public void StartKlok()
            {
                // Starting a running clock does nothing, and the animation repeats until StopKlok.
                if (_animation == null)
                {
                    _animation = new DoubleAnimation();
                    _animation.From = 0;
                    _animation.To = 1;
                    _animation.Duration = TimeSpan.FromSeconds(1);
                    _animation.RepeatBehavior = RepeatBehavior.Forever;
                    this.BeginAnimation(SecPartProperty, _animation);
                }
            }
            public void StopKlok()
            {
                if (_animation != null)
                {
                    // Passing null to BeginAnimation removes the animation from SecPart.
                    this.BeginAnimation(SecPartProperty, null);
                    _animation = null;
                }
            }

            /// <summary>
            /// Default value 1.0. The property has no public setter, so only the animation changes
            /// it.
            /// </summary>
            public static readonly DependencyProperty SecPartProperty = DependencyProperty.RegisterAttached(
              "SecPart",
              typeof(double),
              typeof(ScheduleKlok),
              new PropertyMetadata(1.0, new PropertyChangedCallback(SecPartChanged)));

            public double SecPart
            {
                get
                {
                    return (double)GetValue(SecPartProperty);
                }
            }
            private static void SecPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
            {
                if (obj is ScheduleKlok)
                {
                    ((ScheduleKlok)obj).ProcessSecPartChanged(args);
                }
            }
            /// <summary>
            /// Every change of the animated value raises Tick, so ticks follow the animation's
            /// frame updates.
            /// </summary>
            private void ProcessSecPartChanged(DependencyPropertyChangedEventArgs args)
            {
                double curSecPart = (double)args.NewValue;
                onTick(new SchedularTickEventArgs(curSecPart));
            }
        }
    }
    public class SchedularTickEventArgs : EventArgs
    {
        public readonly double SecPart;
        public SchedularTickEventArgs(double curSecPart)
        {
            this.SecPart = curSecPart;
        }
    }
}
