// Stands in for the Microsoft Surface SDK 2.0 (a touch-table device SDK that no registry serves); it does no device work.
using System.Windows;

namespace Microsoft.Surface.Presentation.Controls
{
    public class SurfaceWindow : Window
    {
    }
}
