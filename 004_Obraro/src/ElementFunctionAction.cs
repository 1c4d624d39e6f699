/*
 * Hands each progress value, together with the element, to a delegate given at construction. Once
 * Close has cleared the element, further calls do nothing.
 */
namespace Obraro
{
    using System.Windows;

    public class ElementFunctionAction : ActionItem
    {
        private FrameworkElement _element;
        private fProcessFunctionElement _processFunctie;

        public ElementFunctionAction(FrameworkElement element, fProcessFunctionElement processFunctie)
        {
            _element = element;
            _processFunctie = processFunctie;
        }

        protected override void ProcessValue(double value)
        {
            if (_element != null && _processFunctie != null)
            {
                // Receives 0.0 on the first tick, in-between values after that, and 1.0 on the
                // last tick.
                _processFunctie(value, _element);
            }
        }

        public override void Close()
        {
            _element = null;
            base.Close();
        }
    }
}
