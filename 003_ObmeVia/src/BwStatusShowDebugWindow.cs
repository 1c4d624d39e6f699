/*
 * Status message saying whether the debug window should be visible; its default log line is empty.
 */
using System;

namespace ObmeVia
{
    public class BwStatusShowDebugWindow : BwStatusBase
    {
        public bool IsVisible { get; private set; }

        public BwStatusShowDebugWindow(bool isVisible)
        {
            IsVisible = isVisible;
        }

        public override string DefaultLogRegel { get { return String.Empty; } }
    }
}
