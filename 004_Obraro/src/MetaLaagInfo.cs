/*
 * Holds a layer kind and name, both read by name from a metadata attribute through Inventor
 * helpers.
 */
namespace Obraro
{
	public class MetaLaagInfo
	{
		public enumLaagSoort SoortLaag { get; private set; }

		public string LaagNaam { get; private set; }

		public MetaLaagInfo(object attribute)
		{
			string s = Inventor.GetParValue(attribute, "SoortLaag");
			SoortLaag = Inventor.GetEnumFromNaam<enumLaagSoort>(s);

			LaagNaam = Inventor.GetParValue(attribute, "LaagNaam");
		}
	}
}
