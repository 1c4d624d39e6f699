using System;

namespace Obraro
{
	//De ActionArgument attributen worden gelijktijdig (dus synchroniseer) met de editor gemakshalve in het veld wClasses_en_Attributen in WerkConfigXmlBew.xaml gedefnieerd
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class ActionStringKeyWordAttribute : Attribute
	{
		public readonly string Uitleg;
		/// <summary>
		/// Minimum number of parameters that the keyword expects.
		/// </summary>
		public readonly int MinAantalPars;
		/// <summary>
		/// Not set by the constructor, so it stays null unless the attribute usage sets it by name.
		/// </summary>
		public string[] UitlegVervolg;

		//====================================================================================================
		public ActionStringKeyWordAttribute(
			string uitleg, 
			int minAantalPars)
		{
			Uitleg = uitleg;
			MinAantalPars = minAantalPars;
		}

		/// <summary>
		/// A keyword without required parameters (Kwis writes its keywords this way).
		/// </summary>
		public ActionStringKeyWordAttribute(string uitleg) : this(uitleg, 0)
		{
		}
	}
}
