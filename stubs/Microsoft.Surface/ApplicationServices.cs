// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System;
using System.ComponentModel;

namespace Microsoft.Surface
{
    /// <summary>The device shell's window events; without the device they are never raised.</summary>
    public static class ApplicationServices
    {
        public static event EventHandler WindowInteractive;
        public static event EventHandler WindowNoninteractive;
        public static event EventHandler WindowUnavailable;
        public static event CancelEventHandler InactivityTimeoutOccurring;
    }

    /// <summary>Whether the device shell is present: never, here.</summary>
    public static class SurfaceEnvironment
    {
        public static bool IsSurfaceEnvironmentAvailable
        {
            get { return false; }
        }
    }
}
