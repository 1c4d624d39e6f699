/*
 * Forwards each processed value, together with its ScatterViewItem, to a caller-supplied
 * fProcessFunction. Hit testing is turned off from StartAction until OnCompleted or Close restores
 * the value it had at start.
 */
using Prim = System.Windows.Media.Animation;
using System.Windows;
using TortaRio;


namespace Obraro
{
    public class MisanorFunctionAction : ActionItem
    {
        private bool _startIsHitTestVisible;
        private bool _hitTestChanged;

        private ScatterViewItem _misanor;
        /// <summary>
        /// Receives each processed value and the item. A null function makes ticks do nothing.
        /// </summary>
        private fProcessFunction _processFunctie;

        public MisanorFunctionAction(ScatterViewItem misanor, fProcessFunction processFunctie)
        {
            _misanor = misanor;
            _processFunctie = processFunctie;
        }
        public override void StartAction(double klokSecPart)
        {
            _startIsHitTestVisible = _misanor.IsHitTestVisible;
            // The previous hit-test state is saved so it can be restored; _hitTestChanged prevents
            // a second restore.
            _misanor.IsHitTestVisible = false;
            _hitTestChanged = true;
            base.StartAction(klokSecPart);
        }
        protected override void OnCompleted()
        {
            if (_misanor!= null)
            {
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
                _hitTestChanged = false;
            }
            base.OnCompleted(); 
        }

        protected override void ProcessValue(double value)
        {
            if (_misanor != null && _processFunctie != null)
            {
                // Runs only while the item is still set; Close clears it.
                _processFunctie(value, _misanor);
            }
        }
        public override void Close()
        {
            if (_misanor != null && _hitTestChanged)
            {
                _misanor.IsHitTestVisible = _startIsHitTestVisible;
                _hitTestChanged = false;
            }
            // With _misanor cleared, later ticks and completion leave the item untouched.
            _misanor = null;
            base.Close();
        }
    }
}
