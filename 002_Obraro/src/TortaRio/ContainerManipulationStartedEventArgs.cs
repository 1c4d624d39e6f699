using System.Windows;
using System.Windows.Input;

namespace TortaRio
{
    /// <summary>
    /// Carries only the manipulation origin from the WPF arguments. No RoutedEvent is set.
    /// </summary>
    public class ContainerManipulationStartedEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; private set; }

        public ContainerManipulationStartedEventArgs(ManipulationStartedEventArgs orgArgs)
        {
            ManipulationOrigin = orgArgs.ManipulationOrigin;
        }
    }
}
