using System;

namespace Obraro
{
	//Conventies:
	//- Bij parameters wordt gebruik gemaakt van een const string die de naam van de parameter representeert.

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class AppInfoAttribute : Attribute
	{
		/// <summary>
		/// The constants hold the parameter names as text, following the convention stated above.
		/// </summary>
		public const string cParWerkNaam = "WerkNaam";
		public const string cParDrempelVersie = "DrempelVersie";

		public readonly string WerkNaam; //bijvoorbeeld: Marco Polo, Klik & Spel, etc.
		/// <summary>
		/// Kept as a string and never parsed here.
		/// </summary>
		public readonly string DrempelVersie; //bijvoorbeeld: 1.0.0

		public AppInfoAttribute(
			string werkNaam,
			string drempelVersie
			)
		{
			WerkNaam = werkNaam;
			DrempelVersie = drempelVersie;
		}
	}
}
