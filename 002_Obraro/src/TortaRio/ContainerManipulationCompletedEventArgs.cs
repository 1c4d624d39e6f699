using System.Windows;
using System.Windows.Input;

namespace TortaRio
{
    /// <summary>
    /// Carries only the manipulation origin. No RoutedEvent is set.
    /// </summary>
    public class ContainerManipulationCompletedEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; private set; }

        public ContainerManipulationCompletedEventArgs(ManipulationCompletedEventArgs orgArgs)
        {
            ManipulationOrigin = orgArgs.ManipulationOrigin;
        }
    }
}
