/*
 * Stores a root attribute name for a property; Verplicht is true unless a usage sets it false, and
 * subclasses do not inherit it.
 */
using System;

namespace Obraro
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	public class RootDefinedDirAttribute : Attribute
	{
		public string RootAttribute;
		public bool Verplicht = true;

		//=============================================================================================
		public RootDefinedDirAttribute(
			string rootAttribuut
			)
		{
			RootAttribute = rootAttribuut;
		}
	}
}
