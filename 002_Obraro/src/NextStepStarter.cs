/*
 * Runs a follow-up action once every registered action has reported completion, or when the timer
 * fires if one was given. DoAction raises the pending count and hands its action a completion
 * callback. Completions that arrive before StartWaiting only lower the count; StartWaiting turns
 * on the check. The next step runs at most once and is then cleared, and the timer is removed at
 * that point.
 */
using System;
using System.Windows.Threading;

namespace Obraro
{
    public class NextStepStarter : IWisbaar
    {
        public int ActionsToComplete { get; private set; }
        public bool IsStarted {  get; private set; }

        private Action _nextStep = null;
        private DispatcherTimer _timer;

        public NextStepStarter(Action nextStep)
        {
            ActionsToComplete = 0;
            IsStarted = false;
            _nextStep = nextStep;
            _timer = null;
        }

        public NextStepStarter(Action nextStep, double timeOutInSec)
        {
            ActionsToComplete = 0;
            IsStarted = false;
            _nextStep = nextStep;

            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(timeOutInSec);
            _timer.Tick += new EventHandler(_timer_Tick);
        }

        public void Vernietig()
        {
            _nextStep = null;
            IsStarted = false;
            // With IsStarted false and the step cleared, later completions cannot run anything.
            ActionsToComplete = -1;
            WisTimer();
        }

        public void Dispose()
        {
            Vernietig();
        }

        public void StartWaiting()
        {
            IsStarted = true;
            CheckForAllCompleted(false);

            _timer?.Start();
        }

        public void DoAction(Action<Action> actie)
        {
            if (actie != null)
            {
                ActionsToComplete++;
                actie(ActionDone);
            }
        }

        /// <summary>
        /// Lowers the count as if a registered action had finished, without any action calling
        /// back.
        /// </summary>
        public void SimulateActionComplete()
        {
            ActionsToComplete--;

            CheckForAllCompleted(false);
        }

        private void ActionDone()
        {
            ActionsToComplete--;

            CheckForAllCompleted(false);
        }

        private void CheckForAllCompleted(bool forceCompleted)
        {
            if (IsStarted)
            {
                // A timer tick forces completion whatever the count is.
                if (ActionsToComplete == 0 | forceCompleted)
                {
                    IsStarted = false;
                    WisTimer();

                    if (_nextStep != null)
                    {
                        _nextStep();
                        _nextStep = null;
                    }
                }
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            CheckForAllCompleted(true);
        }

        private void WisTimer()
        {
            if (_timer != null)
            {
                // The field is cleared before the timer is stopped and unhooked, so WisTimer acts
                // only once per timer.
                var tmp = _timer;
                _timer = null;

                if (tmp.IsEnabled)
                {
                    tmp.Stop();
                }

                tmp.Tick -= new EventHandler(_timer_Tick);
            }
        }
    }
}
