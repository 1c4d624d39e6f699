/*
 * Runs a caller-supplied function on each progress value for one ScatterViewItem. The item's
 * hit-testing is off from StartAction until completion or Close, then put back to what it was.
 */
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{

    public class MisanorFunctionAction : ActionItem
    {
        private bool _startIsHitTestVisible;
        /// <summary>
        /// Prevents restoring hit-testing a second time when Close follows OnCompleted.
        /// </summary>
        private bool _hitTestDisabled;
        private ScatterViewItem _misanor;
        private fProcessFunction _processFunctie;

        public MisanorFunctionAction(ScatterViewItem misanor, fProcessFunction processFunctie)
        {
            _misanor = misanor;
            _processFunctie = processFunctie;
        }

        // start schedulen
        public override void StartAction(double klokSecPart)
        {
            _startIsHitTestVisible = _misanor.IsHitTestVisible;
            _misanor.IsHitTestVisible = false;
            _hitTestDisabled = true;

            base.StartAction(klokSecPart);
        }

        protected override void OnCompleted()
        {
            if (_misanor != null)
            {
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
            }
            _hitTestDisabled = false;

            base.OnCompleted();
        }

        protected override void ProcessValue(double value)
        {
            if (_misanor != null && _processFunctie != null)
            {
                _processFunctie(value, _misanor);
            }
        }

        /// <summary>
        /// Restores hit-testing if it is still disabled, then drops the item, so any later
        /// ProcessValue or OnCompleted leaves it alone.
        /// </summary>
        public override void Close()
        {
            if (_misanor != null && _hitTestDisabled)
            {
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
                _hitTestDisabled = false;
            }
            _misanor = null;
            base.Close();
        }
    }
}
