/*
 * A base class with an int Event set to 0 and two empty virtual hooks, which CreateItem calls in
 * order.
 */
namespace Obraro
{
	using System.Xml;

	using X = System.Xml;

	public class DefSpelBellenBase : DefBase
	{
		public int Event { get; private set; }

		public DefSpelBellenBase()
		{
			Event = 0;
		}

		// Base functies

		protected virtual void SetDefaults()
		{

		}

		protected virtual void ReadSpelProperties(XmlNode node)
		{

		}
	}
}
