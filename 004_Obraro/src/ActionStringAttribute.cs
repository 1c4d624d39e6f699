using System;

namespace Obraro
{
	//De ActionArgument attributen worden gelijktijdig (dus synchroniseer) met de editor gemakshalve in het veld wClasses_en_Attributen in WerkConfigXmlBew.xaml gedefnieerd
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = true)]
	public class ActionStringAttribute : Attribute
	{
		/// <summary>
		/// Applied to an enum, and may be applied more than once on the same enum.
		/// </summary>
		public readonly string Naam;
		public readonly string Uitleg;
		/// <summary>
		/// Read by the editor along with the enum; the code here only stores it.
		/// </summary>
		public readonly bool HasSingleKeyWord;

		//====================================================================================================
		public ActionStringAttribute(
			string naam,
			string uitleg,
			bool hasSingleKeyWord)
		{
			Naam = naam;
			Uitleg = uitleg;
			HasSingleKeyWord = hasSingleKeyWord;
		}

		/// <summary>
		/// An action string that may hold several keywords (Kwis writes its action strings this way).
		/// </summary>
		public ActionStringAttribute(string naam, string uitleg) : this(naam, uitleg, false)
		{
		}
	}
}
