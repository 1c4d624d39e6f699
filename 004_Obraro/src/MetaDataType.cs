/*
 * Pairs a data type name and its enumAttType value with an Uitleg text read from the attribute.
 */
namespace Obraro
{
	public class MetaDataType
	{
		public string Naam { get; private set; }
		public string Uitleg { get; private set; }
		public enumAttType TypeValue;

		public MetaDataType(string name, object attribute, enumAttType typeValue)
		{
			Naam = name;
			Uitleg = Inventor.GetParValue(attribute, "Uitleg");
			TypeValue = typeValue;
		}
	}
}
