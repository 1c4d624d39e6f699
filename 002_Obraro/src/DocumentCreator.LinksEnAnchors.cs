/*
 * Builds pieces of a generated HTML documentation tree and the anchor links that tie its pages
 * together. The writer methods render option tables, action-string keyword tables and lists, and
 * tables of the places where attributes are used. The two Lees methods first walk a MetaConfigNode
 * tree recursively to collect attributes into a list the caller owns, which WriteUseLocaties then
 * renders. Each AddLinkTo method turns its target (node id, attribute, enum value or name) into an
 * anchor name through a matching GetAnchor method and passes it to HtmlHelper.AddAncherLink. A
 * link only resolves if the same anchor name is produced wherever its target is written, so
 * changing a prefix or a normalization rule breaks existing links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Documents;

namespace Obraro
{
	public static partial class DocumentCreator
	{
		/// <summary>
		/// Writes a two-column table of an attribute's options and their descriptions. Nothing at
		/// all is written, not even a header, when metaNode is null or the attribute is not found
		/// on it.
		/// </summary>
		private static void WriteAttribOptionTable(XmlElement parent, string waardeTitel, MetaConfigNode metaNode, string attribName)
		{
			if (metaNode != null)
			{
				MetaAtribNode attrib = metaNode.GetAttribuut(attribName);
				if (attrib != null)
				{
					XmlElement table = HtmlHelper.TabStart(parent);
					XmlElement row = HtmlHelper.TabRij(table);
					HtmlHelper.TabHd(row, waardeTitel);
					HtmlHelper.TabHd(row, "Omschrijving");
					// The counter starts at -1 and is raised at the top of the loop, so it visits
					// indices 0 through Count-1. For example, with three options it takes 0, 1 and
					// 2. With no options only the header row is written.
					int loop = -1;
					while (loop < attrib.Opties.Count() - 1)
					{
						loop++;
						string optieNaam = Lib.GetItemFromIndex<string>(attrib.Opties, loop, string.Empty);
						// Option names that come back as string.Empty (the fallback passed above)
						// get no row, so blank entries in Opties are skipped.
						if (optieNaam != string.Empty)
						{
							// Descriptions are paired with names by position, so Opties and
							// OptiesUitleg act as parallel lists. A missing description index
							// yields the string.Empty fallback rather than shifting the rows.
							string optieDescription = Lib.GetItemFromIndex<string>(attrib.OptiesUitleg, loop, string.Empty);
							XmlElement rijOptie = HtmlHelper.TabRij(table);
							XmlElement cellOptieNaam = HtmlHelper.AddTableCell(rijOptie);
							HtmlHelper.AddTekst(cellOptieNaam, optieNaam);
							XmlElement cellOptieUitleg = HtmlHelper.AddTableCell(rijOptie);
							HtmlHelper.AddTekst(cellOptieUitleg, optieDescription);
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes a table of every keyword of the action string named actionStringName. The name is
		/// matched with Lib.IsGelijk, and if no action string matches, nothing is written.
		/// </summary>
		private static void WriteQuickTableActionString(XmlElement parent, string titel, string actionStringName, MetaAppInfo appInfo)
		{
			MetaActionString acts = appInfo.ActionStrings.FirstOrDefault(x => Lib.IsGelijk(x.Naam, actionStringName));
			if (acts != null)
			{
				XmlElement table = HtmlHelper.TabStart(parent);
				XmlElement headerRow = HtmlHelper.TabRij(table);
				HtmlHelper.TabHd(headerRow, titel);
				HtmlHelper.AddTableHeader(headerRow, "Uitleg:");

				// Keywords are sorted by NameOfEnumField, so the row order does not depend on the
				// order of KeyWords. The same field name also forms the keyword part of each row's
				// anchor.
				var acts2 = acts.KeyWords.OrderBy<MetaActionStringKeyWord, string>((MetaActionStringKeyWord x) => x.NameOfEnumField);
				foreach (MetaActionStringKeyWord item in acts2)
				{
					XmlElement row = HtmlHelper.TabRij(table);
					string pName = item.GetDefinition();
					var cellKeyword = HtmlHelper.AddTableCell(row);
					// The visible text is the keyword's definition, while the anchor comes from
					// the action-string name plus NameOfEnumField, as built in
					// GetAnchorNameFromActionStringKeyWord.
					AddLinkToActionStringKeyWord(cellKeyword, pName, actionStringName, item.NameOfEnumField);
					var cellPAction = HtmlHelper.AddTableCell(row);
					// The main explanation comes first, followed by each follow-up part in order,
					// all in the same cell.
					HtmlHelper.AddTekst(cellPAction, item.Uitleg, true);
					foreach (string uitlegPart in item.UitlegVervolg)
						HtmlHelper.AddTekst(cellPAction, uitlegPart, true);

				}
			}
		}
		/// <summary>
		/// List form of the keyword table: for each keyword, sorted the same way, it writes an
		/// indent of the given level, a "*) " marker, a link to the keyword and a closing period.
		/// Nothing is written if the action string is not found.
		/// </summary>
		private static void WriteQuickListActionString(XmlElement parent, string actionStringName, int level, MetaAppInfo appInfo)
		{
			MetaActionString acts = appInfo.ActionStrings.FirstOrDefault(x => Lib.IsGelijk(x.Naam, actionStringName));
			if (acts != null)
			{
				var acts2 = acts.KeyWords.OrderBy<MetaActionStringKeyWord, string>((MetaActionStringKeyWord x) => x.NameOfEnumField);
				foreach (MetaActionStringKeyWord item in acts2)
				{
					AddTab(parent, level);
					HtmlHelper.AddTekst(parent, "*) ");
					AddLinkToActionStringKeyWord(parent, item.GetDefinition(), actionStringName, item.NameOfEnumField);
					HtmlHelper.AddTekst(parent, ".", true);
				}
			}
		}

		/// <summary>
		/// leest alle attributen van een specifiek type en voegt de gevonden attributen in de opgegeven lijst in
		/// </summary>
		/// <param name="lijst">de lijst waarin de gevonden attributen worden ingevoegd</param>
		/// <param name="curNode">het node object van de huidige node waarin gezocht moet worden</param>
		/// <param name="soort">het type waarvan de attributen moet worden opgebouwd</param>
		private static void LeesAttribsFromDataType(List<MetaAtribNode> lijst, MetaConfigNode curNode, enumAttType soort)
		{
			// Only the attributes on this node are checked here; the children are handled
			// afterwards, so the walk is depth-first and a parent's attributes come before its
			// descendants'.
			foreach (var curAttrib in curNode.Attribs)
			{
				if (curAttrib.AttribuutType == soort)
				{
					string nodeNaam = curAttrib.Parent.NodeName;
					string attribuutNaam = curAttrib.AttribuutName;
					// Duplicates are judged by parent node name plus attribute name, and the first
					// one found is kept. For example, if two nodes named "X" both carry attribute
					// "a" of this type, only the one reached first is added. The check scans the
					// whole list on each attribute.
					MetaAtribNode bestaat = lijst.FirstOrDefault(x => x.Parent.NodeName == nodeNaam && x.AttribuutName == attribuutNaam);
					if (bestaat == null)
						lijst.Add(curAttrib);
				}
			}
			foreach (var curChild in curNode.Children)
			{
				// Recurses into every child with the same list, so results from the whole subtree
				// pile up in the one list the caller passed in.
				LeesAttribsFromDataType(lijst, curChild, soort);
			}
		}

		/// <summary>
		/// leest alle attributen die de opgegeven action string gebruiken en voegt de gevonden attributen in de opgegeven lijst in
		/// </summary>
		/// <param name="lijst">de lijst waarin de gevonden attributen worden ingevoegd</param>
		/// <param name="curNode">het node object van de huidige node waarin gezocht moet worden</param>
		/// <param name="actionStringName">de naam van de action string waarvan de attributen moet worden opgebouwd</param>
		private static void LeesAttribsFromActionString(List<MetaAtribNode> lijst, MetaConfigNode curNode, string actionStringName)
		{
			foreach (var curAttrib in curNode.Attribs)
			{
				// Besides the type check, the action-string name must match with ordinary string
				// equality, which is exact and case-sensitive. This differs from the Lib.IsGelijk
				// lookup used by the writer methods.
				if ((curAttrib.AttribuutType == enumAttType.ActionString) && (curAttrib.ActionStringNaam == actionStringName))
				{
					string nodeNaam = curAttrib.Parent.NodeName;
					string attribuutNaam = curAttrib.AttribuutName;
					// Uses the same first-wins de-duplication by node name plus attribute name as
					// LeesAttribsFromDataType.
					MetaAtribNode bestaat = lijst.FirstOrDefault(x => x.Parent.NodeName == nodeNaam && x.AttribuutName == attribuutNaam);
					if (bestaat == null)
						lijst.Add(curAttrib);
				}
			}
			foreach (var curChild in curNode.Children)
			{
				LeesAttribsFromActionString(lijst, curChild, actionStringName);
			}
		}
		/// <summary>
		/// Renders the attributes gathered by the Lees methods, one row each, in list order. An
		/// empty list writes nothing, not even the header row.
		/// </summary>
		private static void WriteUseLocaties(XmlElement parent, List<MetaAtribNode> attribs)
		{
			if (attribs.Count() > 0)
			{
				XmlElement table = HtmlHelper.TabStart(parent);
				XmlElement rij = HtmlHelper.TabRij(table);
				HtmlHelper.TabHd(rij, "Gebruik/aanroep locatie");
				HtmlHelper.TabHd(rij, "Attribuut");
				foreach (var curAttrib in attribs)
				{
					XmlElement rijAttrib = HtmlHelper.AddTableRow(table);
					XmlElement cellAttrib1 = HtmlHelper.AddTableCell(rijAttrib);
					WriteLocation(cellAttrib1, curAttrib.Parent);
					XmlElement cellAttrib2 = HtmlHelper.AddTableCell(rijAttrib);
					// The link target is built from ParentNodeId and the attribute name.
					// GetAnchorNameFromAttribuut makes ids with and without the "nd" prefix
					// produce the same anchor.
					AddLinkToAttribuut(cellAttrib2, curAttrib.AttribuutName, curAttrib.ParentNodeId, curAttrib.AttribuutName);
				}
			}
		}
		#region Links

		#region Add anchor links
		public static void AddLinkToNode(XmlNode parent, string tekst, string tagName)
		{
			// The tag name is normalized by GetAnchorNameFromNodeID, so "Voorwerp" and
			// "ndVoorwerp" both link to "nd_ndVoorwerp".
			string naam = GetAnchorNameFromNodeID(tagName);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToAttribuut(XmlNode parent, string tekst, string tagName, string attribuutName)
		{
			string naam = GetAnchorNameFromAttribuut(tagName, attribuutName);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToVoorwerpAttribuut(XmlNode parent, string attribuutName)
		{
			// The node id is fixed and the attribute name serves as both the link text and the
			// anchor part. For example, "Naam" gives anchor "att_ndVoorwerp+Naam".
			string naam = GetAnchorNameFromAttribuut("ndVoorwerp", attribuutName);
			HtmlHelper.AddAncherLink(parent, naam, attribuutName);
		}
		public static void AddLinkToDataType(XmlNode parent, string tekst, enumAttType dataType)
		{
			// The anchor uses the enum member's name, so enumAttType.ActionString gives
			// "dt_ActionString".
			string naam = GetAnchorNameFromDataType(dataType.ToString());
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToActionStringName(XmlNode parent, string tekst, System.Type enumType)
		{
			AddLinkToActionStringName(parent, tekst, enumType, false);
		}
		public static void AddLinkToActionStringName(XmlNode parent, string tekst, System.Type enumType, bool newLine)
		{
			// The first four characters are cut off without checking that they read "enum". So
			// enumAppActie becomes "AppActie", and a type name shorter than four characters makes
			// Substring throw.
			string naam = enumType.Name.Substring("enum".Length);
			// een enum als enumAppActie, zoekt in de documentatie bij de naam enumAppActies ipv enumAppActie. Daarom een 's' aan toevoegen
			if (enumType == typeof(enumAppActie)) naam += "s";
			// With the "s" added, enumAppActie ends as anchor "as_AppActies", matching the literal
			// used by AddLinkToKnopActie.
			AddLinkToActionStringName(parent, tekst, naam);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToActionStringName(XmlNode parent, string tekst, string actionStringNaam)
		{
			AddLinkToActionStringName(parent, tekst, actionStringNaam, false);
		}
		public static void AddLinkToActionStringName(XmlNode parent, string tekst, string actionStringNaam, bool newLine)
		{
			string naam = GetAnchorNameFromActionString(actionStringNaam);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			// When newLine is set, a line break follows the link inside the same parent.
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToActionStringKeyWord(XmlNode parent, string tekst, string actionStringNaam, string keyword)
		{
			string naam = GetAnchorNameFromActionStringKeyWord(actionStringNaam, keyword);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToKnopActie(XmlNode parent, string tekst, enumAppActie actie)
		{
			// Produces the same anchor as a keyword row written for the action string "AppActies".
			// For example, an enum member Start gives "as_AppActiesStart".
			AddLinkToActionStringKeyWord(parent, tekst, "AppActies", actie.ToString());
		}
		public static void AddLinkToSectie(XmlNode parent, string tekst, enumMetaSectie sectie)
		{
			AddLinkToSectie(parent, tekst, sectie, false);
		}
		public static void AddLinkToSectie(XmlNode parent, string tekst, enumMetaSectie sectie, bool newLine)
		{
			string naam = GetAnchorNameFromSectie(sectie);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		private static void AddLinkToDeel(XmlNode parent, string tekst, enumMetaDeel deel)
		{
			AddLinkToDeel(parent, tekst, deel, false);
		}
		private static void AddLinkToDeel(XmlNode parent, string tekst, enumMetaDeel deel, bool newLine)
		{
			string naam = GetAnchorNameFromDeel(deel);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		private static void AddLinkToVoorbeeld(XmlNode parent, string tekst, enumMetaVoorbeeld vb)
		{
			string naam = GetAnchorNameFromVoorbeeld(vb);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		private static void AddLinkToScenario(XmlNode parent, string tekst, string scenarioName)
		{
			string naam = GetAnchorNameFromScenario(scenarioName);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		/// <summary>
		/// Each paragraph enum has its own overload, and the overloads without newLine pass false.
		/// The Tellers, XamlObsolete and SpelTeller paragraph enums have only the form without a
		/// line break.
		/// </summary>
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParAppStart paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParAppStart paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParTellers paragraaf)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParLevelEinde paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParLevelEinde paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParFileSystem paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParFileSystem paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaSpelTellerParagraaf paragraaf)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParVoorwerpen paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParVoorwerpen paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParTools paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParTools paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParToolConcepts paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaParToolConcepts paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaXamlParagraaf paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaXamlParagraaf paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaXamlObsoleteParagraaf paragraaf)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaPopUpImageParagraaf paragraaf)
		{
			AddLinkToParagraaf(parent, tekst, paragraaf, false);
		}
		public static void AddLinkToParagraaf(XmlNode parent, string tekst, enumMetaPopUpImageParagraaf paragraaf, bool newLine)
		{
			string naam = GetAnchorParagraaf(paragraaf);
			HtmlHelper.AddAncherLink(parent, naam, tekst);
			if (newLine) HtmlHelper.AddLineBreak(parent);
		}

		/// <summary>
		/// Fixed anchor name, returned as-is for callers that need the contents anchor.
		/// </summary>
		public static string GetAnchorNameInhoud()
		{
			return "inhoud";
		}
		public static string GetAnchorNameFromNodeID(string nodeID)
		{
			string tagNaam = nodeID;
			// Adds "nd" only when it is missing, then prefixes "nd_". So "Kamer" and "ndKamer"
			// both yield "nd_ndKamer".
			if (!tagNaam.StartsWith("nd")) tagNaam = "nd" + tagNaam;
			return "nd_" + tagNaam;
		}
		private static string GetAnchorNameFromDeel(enumMetaDeel deel)
		{
			// These enum-based names use the member name from ToString, so renaming an enum member
			// changes its anchor.
			return "deel_" + deel.ToString();
		}
		public static string GetAnchorNameFromSectie(enumMetaSectie sectie)
		{
			return "hst_" + sectie.ToString();
		}
		public static string GetAnchorNameFromActionString(string name)
		{
			return "as_" + name;
		}
		public static string GetAnchorNameFromActionStringKeyWord(string name, string keyword)
		{
			// The name and keyword are joined without a separator. For example, "AppActies" and
			// "Start" give "as_AppActiesStart".
			return "as_" + name + keyword;
		}
		/// <summary>
		/// Each paragraph enum family gets its own prefix, so members with the same name in
		/// different enums still map to different anchors. The overload is chosen at compile time
		/// from the enum type.
		/// </summary>
		private static string GetAnchorParagraaf(enumMetaXamlParagraaf paragraaf)
		{
			return "xaml_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParTellers paragraaf)
		{
			return "tlr_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParLevelEinde paragraaf)
		{
			return "lvleinde_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaXamlObsoleteParagraaf paragraaf)
		{
			return "xamlobs_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParFileSystem paragraaf)
		{
			return "io_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParAppStart paragraaf)
		{
			return "appstart_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaSpelTellerParagraaf paragraaf)
		{
			return "spelteller_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaPopUpImageParagraaf paragraaf)
		{
			return "popupimage_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParVoorwerpen paragraaf)
		{
			return "vw_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParTools paragraaf)
		{
			return "tool_" + paragraaf.ToString();
		}
		private static string GetAnchorParagraaf(enumMetaParToolConcepts paragraaf)
		{
			return "_tlcpt_" + paragraaf.ToString();
		}
		public static string GetAnchorNameFromDataType(string name)
		{
			// Receives the enum member name from AddLinkToDataType, so it must match the names
			// used where data types are written.
			return "dt_" + name;
		}
		public static string GetAnchorNameFromScenario(string name)
		{
			return "scenario_" + name;
		}
		public static string GetAnchorNameFromVoorbeeld(enumMetaVoorbeeld vb)
		{
			return "vb_" + vb.ToString();
		}
		public static string GetAnchorNameFromAttribuut(string nodeID, string attribuutName)
		{
			string nodeTagNaam = nodeID;
			// Uses the same "nd" normalization as GetAnchorNameFromNodeID, so both spellings of a
			// node id give the same attribute anchor.
			if (!nodeTagNaam.StartsWith("nd")) nodeTagNaam = "nd" + nodeTagNaam;
			// The "+" separates the node from the attribute. For example, ("Voorwerp", "Gewicht")
			// gives "att_ndVoorwerp+Gewicht".
			return "att_" + nodeTagNaam + "+" + attribuutName;
		}
		#endregion
		#endregion
	}
}
