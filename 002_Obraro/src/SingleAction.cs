/*
 * An ActionItem without duration that calls its function on the first CheckValue with a positive
 * value and then completes.
 */
using System;

namespace Obraro
{
    public class SingleAction : ActionItem
    {
        private object _actionArg;
        private fSingleAction _actionFunc;
        public SingleAction(Action f)
        {
            // The Action is wrapped into the fSingleAction form, with a null argument.
            _actionFunc = (obj) => f();
            _actionArg = null;
        }
        public SingleAction(fSingleAction actionFunc, object actionArg)
        {
            _actionFunc = actionFunc;
            _actionArg = actionArg;
        }
        public double Duur => 0;
        protected override void CheckValue(double value)
        {
            // A value of 0 is ignored, so the call waits until the clock has advanced.
            if (value > 0)
            {
                _verwerkTikkenFlag = false;
                _actionFunc(_actionArg);
                OnCompleted();
            }
        }
    }
}
