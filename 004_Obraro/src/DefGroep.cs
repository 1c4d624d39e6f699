/*
 * Builds one group of items from its XML definition node and checks that group names are unique.
 * The constructor reads the name, success-sound code and popup image IDs, then creates a DefItem
 * for each item node under the group, passing tegelSize through. GroepNodes selects the group
 * nodes beneath a section so a caller can build one DefGroep per node, supplying its number.
 * CheckGroepNaam is named as a check function in the metadata on attNaam, and XPathLiteral quotes
 * the name for its duplicate search.
 */
using System.Collections.Generic;

using System.Xml;

namespace Obraro
{

	/// <summary>
	/// DefGroep is een verzameling items in een set.
	/// </summary>
	public class DefGroep : DefBase
	{
		//========================================================================================================================
		#region definitie

		//----------------------------------------------------------------------------------
		// Definitie: nodes.
		//----------------------------------------------------------------------------------
		[Nd("ndSectie", "", enumKardinaliteit.PreciesEen)]
		public const string ndGroepen = "Groepen";

		[Nd("ndGroepen", "Verzameling items die aan elkaar passen.", enumKardinaliteit.EenOfMeer)]
		public const string ndGroep = "Groep";

		//----------------------------------------------------------------------------------
		// Definitie: attributen, geldt ook voor paren en items.
		//----------------------------------------------------------------------------------
		[AttStd("ndGroep", "Unieke identificerende naam voor de groep.", enumAttType.String, Verplicht = true, ControleFuncs = "CheckGroepNaam")]
		public const string attNaam = "Naam";

		[AttStd("ndGroep", "Naam van bestand met succegeluid. (Deze wordt NA de eventuele succesgeluiden van de items gespeeld).", enumAttType.GeluidCode)]
		public const string attSuccesGeluidGeluid = "SuccesGeluidCode";

		[AttStd("ndGroep", "Pipe-delimited string met IDs voor popup-image.", enumAttType.PopUpImageID)]
		public const string attPopUpImageIDs = "PopUpImageIDs";


		//----------------------------------------------------------------------------------

		#endregion



		//========================================================================================================================
		#region specifiek voor deze class.


		//----------------------------------------------------------------------------------
		// Standaard, zelfde als bij andere classes.
		//----------------------------------------------------------------------------------
		public string Naam { get; private set; }
		/// <summary>
		/// Set from the caller's groepNr argument; the XML does not supply it.
		/// </summary>
		public int GroepNr { get; private set; }

		//----------------------------------------------------------------------------------
		// Specifiek voor het type
		//----------------------------------------------------------------------------------
		public string SuccesGeluidCode { get; private set; }
		public string[] PopUpImageIDs { get; private set; }

		//----------------------------------------------------------------------------------
		// De eigenlijke inhoud
		//----------------------------------------------------------------------------------
		public List<DefItem> Items = new List<DefItem>();

		/// <summary>
		/// Bouw groep op.
		/// </summary>
		public DefGroep(XmlNode node, int groepNr, double tegelSize)
			: base()
		{
			GroepNr = groepNr;

			Naam = XmlHelper.GetStringAttribute(node, attNaam, string.Empty);
			SuccesGeluidCode = XmlHelper.GetStringAttribute(node, attSuccesGeluidGeluid, string.Empty);
			// An absent attribute gives an empty array, not null.
			PopUpImageIDs = XmlHelper.GetStringArrayAttributeValue(node, attPopUpImageIDs, new string[0]);

			// Haal alle items op.
			XmlNodeList groepNodes = DefItem.ItemNodes(node);

			// Starts at -1 and is raised before use, so three item nodes get numbers 0, 1 and 2 in
			// document order.
			int itemNr = -1;
			foreach (XmlNode itemNode in groepNodes)
			{
				itemNr++;
				Items.Add(new DefItem(itemNode, itemNr, tegelSize));
			}
		}

		/// <summary>
		/// Alle groepen uit het spel-def document lezen.
		/// </summary>
		/// <param name="sectieNode"></param>
		/// <returns></returns>
		public static XmlNodeList GroepNodes(XmlNode sectieNode)
		{
			// A relative path from the section node, so only Groep nodes directly under a Groepen
			// child of that section are returned.
			return sectieNode.SelectNodes(ndGroepen + "/" + ndGroep);
		}
		#endregion
		//========================================================================================================================
		#region controle-methodes specifiek voor dit type.


		//----------------------------------------------------------------------------------
		// Specifiek voor Groep
		//----------------------------------------------------------------------------------
		public static string CheckGroepNaam(XmlElement paarNode, MetaAtribNode attrib, CheckData data)
		{
			string result = string.Empty;
			// A null node returns the empty result without reporting anything.
			if (paarNode != null)		// Bestaat de node waarin het attribute controls, hoeft niet geverifieerd te worden.
			{
				string val = XmlHelper.GetStringAttribute(paarNode, attNaam, "");
				// Empty names skip the duplicate search here.
				if (val != string.Empty)
				{
					// Only earlier siblings are searched, so with names A, B, A in that order,
					// only the third group gets an error.
					string expr = "./preceding-sibling::" + ndGroep + "[@" + attNaam + "=" + XPathLiteral(val) + "]";		// Zoek alleen in de directe voorgangers.
					XmlNodeList list = paarNode.SelectNodes(expr);

					if (list.Count > 0)
					{
						data.CreateError(paarNode, attrib, "Niet uniek: Naam is eerder gebruikt.", val, enumSeverity.Error);
					}
				}
			}

			// Always empty; any problem is reported through data.CreateError instead.
			return result;
		}

		/// <summary>
		/// Maak van een waarde een veilige XPath-string-literal.
		/// </summary>
		private static string XPathLiteral(string value)
		{
			// A value with no single quote is wrapped in single quotes.
			if (!value.Contains("'")) { return "'" + value + "'"; }
			// A value such as O'Brien has a single quote but no double quote, so it is wrapped in
			// double quotes.
			if (!value.Contains("\"")) { return "\"" + value + "\""; }
			// With both quote kinds, each single quote becomes its own double-quoted piece: a'b"c
			// becomes concat('a',"'",'b"c').
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		#endregion
	}
}
