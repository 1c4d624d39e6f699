/*
 * Attaches explanatory text to a field, possibly several times; cParUitleg holds the constructor
 * parameter's name as a string.
 */
using System;

namespace Obraro
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class DataTypeAttribute : Attribute
	{
		//Waarde API
		//-------------------------------------------------------------------------
		public const string cParUitleg = "Uitleg";
		public readonly string Uitleg;

		//=============================================================================================
		public DataTypeAttribute(string uitleg)
		{
			Uitleg = uitleg;
		}
	}
}
