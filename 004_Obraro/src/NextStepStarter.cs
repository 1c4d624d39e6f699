/*
 * Runs a callback once after a set of asynchronous actions has reported completion, or when an
 * optional timeout forces it. DoAction counts an action and passes it ActionDone as its completion
 * callback; StartWaiting arms the check, so completions before it only lower the count. The timer
 * tick forces completion, and Vernietig clears callback and timer so nothing fires later.
 */
using System;
using System.Windows.Threading;

namespace Obraro
{
    public class NextStepStarter: IWisbaar
    {
        public int ActionsToComplete { get; private set; }
        public bool IsStarted { get; private set; }

        private Action _nextStep = null;
        private DispatcherTimer _timer;
        
        public NextStepStarter(Action nextStep) {
            ActionsToComplete = 0;
            IsStarted = false;
            _nextStep = nextStep;
            _timer = null;
        }
        public NextStepStarter(Action nextStep, double timeOutInSec)
        {
            ActionsToComplete = 0;
            this.IsStarted = false;
            this._nextStep = nextStep;

            _timer = new DispatcherTimer();
            _timer.Interval = System.TimeSpan.FromSeconds(timeOutInSec);
            _timer.Tick += _timer_Tick;
        }

        #region IWisbaar
        public void Vernietig()
        {
            _nextStep = null;
            IsStarted = false;
            ActionsToComplete = -1;
            WisTimer();
        }
        public void Dispose()
        {
            Vernietig();
        }
        #endregion IWisbaar

        /// <summary>
        /// Example: action A finishes at once and B later, so the count went 1, 0, 1 before this
        /// call; waiting goes on until B reports and the count is 0.
        /// </summary>
        public void StartWaiting() {
            IsStarted = true;
            CheckForAllCompleted(false);
            if (_timer != null) { _timer.Start(); }
        }

        public void DoAction(Action<Action> actie) {
            if (actie != null) {
                this.ActionsToComplete++;
                actie(ActionDone);
            }
            // if action has no callback then use SimulateActionComplete
        }

        /// <summary>
        /// For actions run without DoAction's callback; each call lowers the count by one.
        /// </summary>
        public void SimulateActionComplete() {
            this.ActionsToComplete--;
            CheckForAllCompleted(false);
        }

        private void ActionDone() {
            this.ActionsToComplete--;
            CheckForAllCompleted(false);
        }
        /// <summary>
        /// _nextStep is cleared after it runs, so it runs at most once.
        /// </summary>
        private void CheckForAllCompleted(bool forceCompleted) {
            if (IsStarted) {
                if (this.ActionsToComplete == 0 | forceCompleted) {
                    IsStarted = false;
                    WisTimer();
                    if (_nextStep != null) {
                        _nextStep();
                        _nextStep = null;
                    }
                }
            }
        }

        private void _timer_Tick(Object sender, EventArgs e) {
            CheckForAllCompleted(true);
        }

        /// <summary>
        /// Stops the timer and removes its tick handler, so no timeout can force completion
        /// afterwards.
        /// </summary>
        private void WisTimer()
        {
            if (_timer != null) {
                DispatcherTimer timer = _timer;
                _timer = null;
                if (timer.IsEnabled) { timer.Stop();}
                timer.Tick -= _timer_Tick;
            }
        }
    }
}
