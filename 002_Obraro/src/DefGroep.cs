/*
 * Builds a group of question items from a Groep XML element, filling the timing values from the
 * enclosing HerhalingDef when the element leaves them out. CreateList walks Groepen/Groep under a
 * section node and makes one DefGroep per element in document order. Each constructor then makes a
 * DefItem for every child Item and stamps it with the group's name, a 1-based sequence number and
 * the group's popup IDs. A group without a name gets a generated name starting with a tilde from a
 * static counter. CheckGroepNaam, named in the atNaam attribute metadata, reports names that would
 * clash with that scheme.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
	public class DefGroep : DefBase
	{
		[Nd("ndSectie", "", enumKardinaliteit.NulOfEen)]
		public const string ndGroepen = "Groepen";
		[Nd("ndGroepen", "Definitie van een groep/categorie vragen.", enumKardinaliteit.EenOfMeer)]
		public const string ndGroep = "Groep";
		[AttStd("ndGroep", "Unieke naam van een groep, waarmee naar een deze groep verwezen kan worden. Let op: vanaf 2020-07-19 niet meer verplicht. Indien deze niet opgegeven wordt, wordt een interne code gegenereerd. Deze begint met een tilde. Daarom mogen geen code's opgegeven worden die met een tilde beginnen.", enumAttType.String, Verplicht = false, ControleFuncs = "CheckGroepNaam", DefaultValue="")]
		public const string atNaam = "Naam";
		[AttStd("ndGroep", "(Categorie) plaatje dat op het wiel getoond wordt.", enumAttType.Bestand, RootDefinedDirAttributeName="ContentDir", Verplicht=false)]
		public const string atPlaatje = "Plaatje";
		[AttStd("ndGroep", "Verwijzing naar mediaitem op GROEPS-niveau.", enumAttType.String, DefaultValue="")]
		public const string atMediaNaam = "MediaNaam";
		[AttStd("ndGroep", "Tijd dat plaatje wordt getoond voor de vraag gesteld wordt. (Kan gedefinieerd worden op 3 niveaus)", enumAttType.Double)]
		public const string atLeesTijd = "LeesTijd";
		[AttStd("ndGroep", "Tijd dat plaatje wordt getoond voor het geluid afgespeeld wordt. Analoog aan leestijd voor het plaatje. Default waarde = {LeesTijd}. (Kan gedefinieerd worden op 3 niveaus)", enumAttType.Double)]
		public const string atWachtTijdGeluid = "WachtTijdGeluid";
		[AttStd("ndGroep", "(Pipe delimited) popup image ID(s) die aan de speler gekoppeld is (zijn).", enumAttType.PopUpImageID, DefaultValue="")]
		public const string attPopUpImageIDs = "PopUpImageIDs";

		/// <summary>
		/// Shared by all instances and not reset in this class, so generated names keep counting
		/// across CreateList calls: the first unnamed group becomes "~0" and the next "~1".
		/// </summary>
		private static int _groepNaamIndex = 0;
		public string Naam { get; private set; }
		public string PlaatjePad { get; private set; }
		public string MediaNaam { get; private set; }
		public List<DefItem> Items = new List<DefItem>();

		public double LeesTijd { get; private set; }
		public double WachtTijdGeluid { get; private set; }
		public string[] PopUpImageIDs { get; set; }

		public DefGroep(XmlNode node, HerhalingDef herhaling)
		{
			Naam = GetGroepNaam(node);
			PlaatjePad = XmlHelper.GetPadInDir(node, atPlaatje, DefItem.ContentDir);
			MediaNaam = XmlHelper.GetStringAttribute(node as XmlElement, atMediaNaam, "");
			// -1 marks an absent attribute, and any value of zero or below falls back to the
			// repetition's value. For example, LeesTijd="0" here with 3 on the repetition gives 3.
			LeesTijd = XmlHelper.GetDoubleAttributeValue(node as XmlElement, atLeesTijd, -1);
			if (LeesTijd <= 0)
			{
				LeesTijd = herhaling.LeesTijd;
			}
			// Three-step chain: this group's value, then the repetition's value, then this group's
			// resolved LeesTijd. Unlike LeesTijd, a 0 is kept here because only negatives fall
			// back. The last step is reached only when the repetition has neither attribute,
			// because HerhalingDef already defaults its WachtTijdGeluid to its own LeesTijd.
			WachtTijdGeluid = XmlHelper.GetDoubleAttributeValue(node, atWachtTijdGeluid, -1);
			if (WachtTijdGeluid < 0)
			{
				WachtTijdGeluid = herhaling.WachtTijdGeluid;
				if (WachtTijdGeluid < 0)
				{
					WachtTijdGeluid = LeesTijd;
				}
			}
			PopUpImageIDs = XmlHelper.GetPopUpImageIDsAttributeValue(node, attPopUpImageIDs);

			// Only direct Item children are selected.
			XmlNodeList xmlGroepen = node.SelectNodes("Item");
			foreach (XmlNode xmlGroep in xmlGroepen)
			{
				DefItem item = new DefItem(xmlGroep, this);
				// Count is read before Add, so the first item gets 1 and the third gets 3.
				item.Volgnummer = this.Items.Count + 1;
				item.Groep = this.Naam;
				item.PopUpImageIDs = this.PopUpImageIDs;
				Items.Add(item);
			}
		}

		public static string GetGroepNaam(XmlNode node)
		{
			string str = XmlHelper.GetStringAttribute(node as XmlElement, atNaam, "");
			if (string.IsNullOrEmpty(str))
			{
				// Post-increment: the name uses the counter value before it is raised.
				str = "~" + (_groepNaamIndex++);
			}

			return str;
		}

		public static List<DefGroep> CreateList(XmlNode sectieNode, HerhalingDef herhaling)
		{
			List<DefGroep> list = new List<DefGroep>();
			if (sectieNode != null)
			{
				// The path is relative to the section node. A null section gives an empty list.
				XmlNodeList xmlGroepNodes = sectieNode.SelectNodes("Groepen/Groep");
				foreach (XmlNode xmlGroepNode in xmlGroepNodes)
				{
					DefGroep defGroep = new DefGroep(xmlGroepNode, herhaling);
					list.Add(defGroep);
				}
			}

			return list;
		}

		/// <summary>
		/// Always returns an empty string; findings are reported through data.CreateError instead.
		/// </summary>
		public static string CheckGroepNaam(XmlElement element, MetaAtribNode attrib, CheckData data)
		{
			string result = string.Empty;
			if (element != null)
			{
				string groepnaam = XmlHelper.GetStringAttribute(element, atNaam, string.Empty);
				if (!string.IsNullOrEmpty(groepnaam))
				{
					// Only reached for a non-empty name, so the first character exists. Because of
					// the else-if, a name with both a leading tilde and an underscore gets only
					// the tilde error.
					if (groepnaam.Substring(0, 1) == "~")
					{
						string msg = "Groepnamen mogen niet beginnen met een tilde. Dit is gereserveerd voor intern gegenereerde namen.";
						data.CreateError(element, attrib, msg, groepnaam, enumSeverity.Error);
					}
					else if (groepnaam.IndexOf('_') > -1)
					{
						string msg = "Gebruik van underscores in groepnamen wordt afgeraden i.v.m. spelteller-definities waar onderscheid gemaakt moet worden tussen groepen/categorieen.";
						data.CreateError(element, attrib, msg, groepnaam, enumSeverity.Warning);
					}
				}
			}

			return result;
		}
	}
}
