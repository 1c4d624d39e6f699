using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Obraro
{
    /// <summary>
    /// Extension-method forwarders to helpers in nested or non-static classes (Lib.Controls, Lib.Images,
    /// Lib.IO, ScoreIO) that the code calls as extension methods.
    /// </summary>
    public static partial class ExtensionMethods
    {
        public static bool IsPadInList(this IEnumerable<string> lijst, string pad) { return Lib.IO.IsPadInList(lijst, pad); }
        public static BitmapImage LeesBitmapImage(this string pad) { return Lib.Images.LeesBitmapImage(pad); }
        public static Point GetCenter(this FrameworkElement ctrl) { return Lib.Controls.GetCenter(ctrl); }
        public static void SetCenter(this FrameworkElement element, Point value) { Lib.Controls.SetCenter(element, value); }
        public static double GetOrientation(this FrameworkElement ctrl) { return Lib.Controls.GetOrientation(ctrl); }
        public static void SetOrientation(this FrameworkElement element, double value) { Lib.Controls.SetOrientation(element, value); }
        public static double GetHW(this FrameworkElement ctrl) { return Lib.Controls.GetHW(ctrl); }
        public static FrameworkElement Remove(this FrameworkElement ctrl) { return Lib.Controls.Remove(ctrl); }
        public static Point GetControlMidden(this FrameworkElement element) { return Lib.Controls.GetControlMidden(element); }
        public static void Scale(this FrameworkElement ctrl, double breedte) { Lib.Controls.Scale(ctrl, breedte); }
        public static double GetScreenOrientation(this FrameworkElement ctrl) { return Lib.Controls.GetScreenOrientation(ctrl); }
        public static int GetIntStartWaarde(this string cmd, int defaultValue) { return ScoreIO.GetIntStartWaarde(cmd, defaultValue); }
    }
}
