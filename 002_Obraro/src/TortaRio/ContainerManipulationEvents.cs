using System.Windows;

namespace TortaRio
{
    /// <summary>Represents the method that will handle the ManipulationStarted event of a Container.</summary>
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="e">The event data. Use the properties of the ContainerManipulationEventArgs argument to access the data.</param>
    public delegate void ContainerManipulationStartedEventHandler(object sender, ContainerManipulationStartedEventArgs e);

    /// <summary>Represents the method that will handle the ManipulationDelta event of a Container.</summary>
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="e">The event data. Use the properties of the ContainerManipulationDeltaEventArgs argument to access the data.</param>
    public delegate void ContainerManipulationDeltaEventHandler(object sender, ContainerManipulationDeltaEventArgs e);

    /// <summary>Represents the method that will handle the ManipulationCompleted event of a Container.</summary>
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="e">The event data. Use the properties of the ContainerManipulationCompletedEventArgs argument to access the data.</param>
    public delegate void ContainerManipulationCompletedEventHandler(object sender, ContainerManipulationCompletedEventArgs e);
}
