using System;

namespace TortaRio
{
	/// <summary>
	/// There is no constructor that sets the properties, so both always hold their default value.
	/// </summary>
	public sealed class WindowAvailabilityChangedEventArgs : EventArgs
	{
		public WindowAvailability OldWindowAvailability { get; }
		public WindowAvailability NewWindowAvailability { get; }
	}
}
