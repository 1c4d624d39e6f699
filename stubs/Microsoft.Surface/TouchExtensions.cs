// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Surface.Presentation.Input
{
    /// <summary>Surface data of a touch. No tag hardware: no touch is a recognized tag.</summary>
    public static class TouchExtensions
    {
        public static bool GetIsTagRecognized(this TouchDevice touchDevice)
        {
            return false;
        }

        public static TagData GetTagData(this TouchDevice touchDevice)
        {
            return new TagData();
        }

        /// <summary>The orientation of the touch in degrees; a plain touch has none.</summary>
        public static double GetOrientation(this TouchDevice touchDevice, IInputElement relativeTo)
        {
            return 0;
        }

        public static Point GetPosition(this TouchDevice touchDevice, IInputElement relativeTo)
        {
            return touchDevice.GetTouchPoint(relativeTo).Position;
        }

        /// <summary>The area the touch covers, from the bounds WPF reports.</summary>
        public static double GetPhysicalArea(this TouchDevice touchDevice)
        {
            Rect bounds = touchDevice.GetTouchPoint(null).Bounds;
            return bounds.Width * bounds.Height;
        }

        public static EllipseData GetEllipseData(this TouchDevice touchDevice, IInputElement relativeTo)
        {
            Rect bounds = touchDevice.GetTouchPoint(relativeTo).Bounds;
            return new EllipseData(System.Math.Max(bounds.Width, bounds.Height));
        }
    }

    public struct TagData
    {
        public long Value { get; private set; }
    }

    public class EllipseData
    {
        public EllipseData(double majorAxis)
        {
            MajorAxis = majorAxis;
        }

        public double MajorAxis { get; private set; }
    }

    public static class InteractiveSurface
    {
        public static InteractiveSurfaceDevice PrimarySurfaceDevice { get; } = new InteractiveSurfaceDevice();
    }

    public class InteractiveSurfaceDevice
    {
        /// <summary>How many touches the screen takes, as Windows reports it (0 without a touch screen).</summary>
        public int MaximumTouchesSupported
        {
            get { return GetSystemMetrics(SM_MAXIMUMTOUCHES); }
        }

        const int SM_MAXIMUMTOUCHES = 95;

        [DllImport("user32.dll")]
        static extern int GetSystemMetrics(int index);
    }
}
