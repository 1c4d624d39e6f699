/*
 * Runs a caller-supplied delegate on every progress value from ActionItem, passing the value and
 * the element. The delegate does all the visual work, and after Close, or when no delegate was
 * given, nothing happens.
 */
using System.Windows;
using System.Windows.Controls;


namespace Obraro
{
    public class ElementFunctionAction : ActionItem
    {
        private FrameworkElement _element = null;
        private fProcessFunctionElement _processFunctie = null;
        public ElementFunctionAction(FrameworkElement element, fProcessFunctionElement processFunctie) : base()
        {
            _element = element;
            _processFunctie = processFunctie;
        }
        protected override void ProcessValue(double value)
        {
            if (_element != null && _processFunctie != null)
            {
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
