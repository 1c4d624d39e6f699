using System.Windows;

namespace TortaRio
{
    /// <summary>Represents the method that will handle the SizeChanged event of a component.</summary>
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="e">The event data. Use the properties of the SizeChangedEventArgs argument to access the data.</param>
    public delegate void MisanorSizeChangedHandler(object sender, MisanorSizeChangedEventArgs e);
}
