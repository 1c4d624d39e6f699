using System;

namespace Obraro
{
	//Conventies:
	//- Bij parameters wordt gebruik gemaakt van een const string die de naam van de parameter representeert.

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class LaagInfoAttribute : Attribute
	{
		public const string cParSoortLaag = "SoortLaag";
		public const string cParLaagNaam = "LaagNaam";

		public readonly enumLaagSoort SoortLaag;
		public string LaagNaam;

		//=============================================================================================
		public LaagInfoAttribute(
			enumLaagSoort soort
			)
		{
			// SoortLaag is the value that counts. LaagNaam is only a display label derived from
			// it, and any other kind falls through to "Itemlaag".
			SoortLaag = soort;

			//Hetgeen dat hieronder volgt is informatief doch niet zaakbepalend
			if (soort == enumLaagSoort.bellaag)
			{
				// This label keeps its trailing dot, unlike the others.
				LaagNaam = "Bellaag.";
			}
			else if (soort == enumLaagSoort.voorwerplaag)
			{
				LaagNaam = "Voorwerplaag";
			}
			else if (soort == enumLaagSoort.combinatielaag)
			{
				LaagNaam = "Combinatielaag";
			}
			else
			{
				LaagNaam = "Itemlaag";
			}
		}
	}
}
