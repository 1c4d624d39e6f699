/*
 * Two event-argument types: one carries a VoorwerpMISANOR, the other a string ID with an integer's
 * old and new values; all fields are readonly and set only by the constructors.
 */
using System;
using System.Windows;

namespace Obraro {
#region KnopEventArgs class
	public class KnopEventArgs : EventArgs {
		public readonly VoorwerpMISANOR Knop;

		public KnopEventArgs(VoorwerpMISANOR knop) {
			Knop = knop;
		}
	}
#endregion KnopEventArgs class

#region TellerUpdatedEventArgs class
	public class TellerUpdatedEventArgs : EventArgs {
		public readonly string TellerID;
		public readonly int OldValue;
		public readonly int NewValue;

		/// <summary>
		/// Stores values as given, without checking that tellerID is non-null or that the two
		/// values differ.
		/// </summary>
		public TellerUpdatedEventArgs(string tellerID, int oldValue, int newValue) {
			TellerID = tellerID;
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
#endregion TellerUpdatedEventArgs class
}
