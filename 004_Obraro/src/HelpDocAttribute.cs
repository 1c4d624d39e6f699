/*
 * Marks a class, possibly more than once and not inherited by subclasses, with a help document's
 * name and path.
 */
using System;

namespace Obraro
{ 
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class HelpDocAttribute : Attribute
	{
		public string Naam = string.Empty;
		public string Pad = string.Empty;

		//=============================================================================================
		public HelpDocAttribute(
			string naam, 
			string pad
			)
		{
			Naam = naam;
			Pad = pad;
		}
	}
}
