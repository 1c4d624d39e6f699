/*
 * Describes a root-defined directory: the subdirectory comes from a static property's value, Pad
 * comes from StartupPars.DataDirPath, and the root attribute name and Verplicht flag come from the
 * attribute.
 */
using System.Reflection;

namespace Obraro
{
	public class MetaRootDefinedDir
	{
		public string RootAttribute { get; private set; }
		public string SubDir { get; private set; }
		public string Pad { get; private set; }
		public bool IsVerplicht { get; private set; }

		public MetaRootDefinedDir(PropertyInfo m, object attribute)
		{
			RootAttribute = Inventor.GetParValue(attribute, "RootAttribute");

			// The property is read without an instance, so it must be static; a value that is not
			// a string leaves SubDir null.
			SubDir = m.GetValue(null, null) as string;
			Pad = StartupPars.DataDirPath(SubDir);

			IsVerplicht = Inventor.MakeBool(Inventor.GetParValue(attribute, "Verplicht"));
		}
	}
}
