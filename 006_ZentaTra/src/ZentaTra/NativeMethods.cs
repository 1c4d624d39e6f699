using System;
using System.Runtime.InteropServices;

namespace ZentaTra
{
    /// <summary>
    /// user32 calls for the size of the monitor a window is on.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, [In, Out] NativeMonitorInfo lpmi);

        [StructLayout(LayoutKind.Sequential)]
        public struct NativeRectangle
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public sealed class NativeMonitorInfo
        {
            /// <summary>
            /// GetMonitorInfo needs Size set first; four ints plus two rectangles give 40 bytes.
            /// </summary>
            public int Size = Marshal.SizeOf(typeof(NativeMonitorInfo));
            public NativeRectangle Monitor;
            public NativeRectangle Work;
            public int Flags;
        }
    }
}
