/*
 * Provides a plain WPF window base class and a flag that always reports the surface environment as
 * unavailable.
 */
using System.Windows;
using System.Windows.Controls;

namespace TortaRio
{
    public class SurfaceEnvironment
    {
        public static bool IsSurfaceEnvironmentAvailable => false;

    }

    public class SurfaceWindow : Window
    {
        public SurfaceWindow()
            : base()
        {
        }
    }
}
