/*
 * Carries the previous and new value of a slider change to event handlers.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace Obraro
{
    #region Custum EventArgs
    public class SliderChangeEventArgs : EventArgs

    {
        /// <summary>
        /// Both values are fixed at construction.
        /// </summary>
        public readonly double OldValue;
        public readonly double NewValue;

        public SliderChangeEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
    #endregion
}
