using System;

namespace Obraro
{
	//De ActionArgument attributen worden gelijktijdig (dus synchroniseer) met de editor gemakshalve in het veld wClasses_en_Attributen in WerkConfigXmlBew.xaml gedefnieerd
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class ActionStringParAttribute : Attribute
	{
		public readonly int Pos;
		public readonly string Naam;
		public readonly enumActionStringDataType DataType;
		public readonly string DefaultValue;
		public readonly string Uitleg;
		/// <summary>
		/// Option lists start empty rather than null, so readers can enumerate them even when a
		/// usage sets none.
		/// </summary>
		public string[] Opties = new string[] { };
		public string[] OptiesUitleg = new string[] { };
		//
		public string RootDirAttrib = string.Empty;
		public string DirAttrib = string.Empty;
		public string VasteDir = string.Empty;

		//====================================================================================================
		public ActionStringParAttribute(
			int pos, 
			string naam, 
			enumActionStringDataType datatype, 
			string defaultValue, 
			string uitleg)
		{
			Pos = pos;
			Naam = naam;
			DataType = datatype;
			DefaultValue = defaultValue;
			Uitleg = uitleg;
		}
	}
}
