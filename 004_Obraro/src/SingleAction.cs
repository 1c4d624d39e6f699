/*
 * Wraps one call, with its argument, as an action that runs it once on the first checked value
 * above zero and then completes at once.
 */
using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Controls;

namespace Obraro
{
    public class SingleAction : ActionItem
    {
        private object _actionArg;
        private fSingleAction _actionFunc;
        public SingleAction(Action f)
        {
            _actionFunc = new fSingleAction(obj => f());
            _actionArg = null;
        }

        public SingleAction(fSingleAction actionFunc, object actionArg)
        {
            _actionFunc = actionFunc;
            _actionArg = actionArg;
        }
        /// <summary>
        /// Through a SingleAction reference, Duur always reads 0 and has no setter.
        /// </summary>
        public double Duur
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Nothing happens until a value above 0 arrives; the function then runs before OnCompleted
        /// is raised.
        /// </summary>
        protected override void CheckValue(double value)
        {
            if (value > 0)
            {
                _verwerkTikkenFlag = false; // ruimt de timeout op. klok kan gestopt waneer item leeg.
                _actionFunc(_actionArg);
                this.OnCompleted();
            }
        }
    }
}
