/*
 * Event data carrying the position where a touch on an image first landed.
 */
using System;
using System.Windows;

namespace Obraro
{
    public class TouchImageEventArgs : EventArgs
    {
        public readonly Point FirstTouchPos;

        public TouchImageEventArgs(Point pos)
        {
            FirstTouchPos = pos;
        }
    }
}
