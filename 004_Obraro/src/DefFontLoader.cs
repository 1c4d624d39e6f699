/*
 * Reads FontFile definitions from the configuration. Each definition gives a font name and its
 * file, which is resolved through XmlHelper.GetPadInDir. The attribute constants describe the node
 * and its two required attributes. CreateList builds one instance for each matching node under the
 * root.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
	public class DefFontLoader : DefBase
	{
		[Nd("ndRoot", "Definitie van een font. ", enumKardinaliteit.Onbepaald)]
		public const string ndFontLoader = "FontFile";

		[AttStd("ndFontLoader", "Naam van de font.", enumAttType.FontName, Verplicht = true)]
		public const string attNaam = "Naam";

		[AttStd("ndFontLoader", "Font bestandsnaam.", enumAttType.Bestand, Verplicht = true, DirIsResources = true)]
		public const string attBestand = "Bestand";

        public string Naam { get; private set; }
		public string Bestand { get; private set; }
		Dictionary<string, string> _values = new Dictionary<string, string>();

		public DefFontLoader(XmlNode node)
		{
			Naam = XmlHelper.GetStringAttribute(node, attNaam, "");
			// The file attribute is resolved to a path through XmlHelper.GetPadInDir instead of
			// being kept as raw text.
			Bestand = XmlHelper.GetPadInDir(node, attBestand, "");
		}

		public static List<DefFontLoader> CreateList(XmlNode rootNode)
		{
			return XmlHelper.CreateDefLijst<DefFontLoader>(rootNode, ndFontLoader);
		}

	}
}
