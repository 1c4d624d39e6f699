using System.Windows;
using System.Windows.Input;

namespace TortaRio
{
	/// <summary>
	/// Only the origin is copied. The deltas themselves are not passed on.
	/// </summary>
	public class ContainerManipulationDeltaEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; }

        public ContainerManipulationDeltaEventArgs(ManipulationDeltaEventArgs orgArgs)
        {
            ManipulationOrigin = orgArgs.ManipulationOrigin;
        }
    }
}
