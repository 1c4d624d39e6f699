/*
 * Describes one configurable attribute: the constructor reads its settings by name from a
 * reflected member and its attribute object, and the owning MetaConfigNode is kept as Parent.
 * Links to other metadata are filled in afterwards. SetVerwijzing and SetParentDirAttrib search a
 * list of MetaConfigNode objects, so they can only find nodes and attributes that list already
 * holds when they are called. SetActionString supplies the action-string definition. DataTypeOms,
 * DefaultValueOms and Path turn this state into display text and an XPath-like location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro
{
	public class MetaAtribNode
	{
		/// <summary>
		/// Free text shown instead of DefaultValue by DefaultValueOms, wrapped in angle brackets;
		/// it only counts when the attribute is not Verplicht.
		/// </summary>
		private string _defaultOms;
		/// <summary>
		/// The explicit reference target (node ID plus attribute name) is held here until
		/// SetVerwijzing resolves it. It is used only when both values are non-empty.
		/// </summary>
		private string _verwijzingNodeID;
		private string _verwijzingAttribName;

		public string AttribuutName { get; set; }
		public Type OwnerType { get; set; }
		public enumAttType AttribuutType { get; set; }
		public string Uitleg { get; set; }
		public bool Verplicht { get; set; }
		public bool IsUniek { get; set; }
		public bool Obsolete { get; set; }
		public enumSeverity ObsoleteSeverity { get; private set; }
		public string DefaultValue { get; private set; }
		public string[] Opties { get; set; }
		public string[] OptiesUitleg { get; set; }
		public string[] Substituties { get; private set; }
		public string[] SubstitutiesUitleg { get; private set; }
		public string ActionStringNaam { get; set; }
		public string XPathFK { get; private set; }
		public bool DirIsResources { get; private set; }
		public string DirName { get; set; }
		public string DirNodeName { get; set; }
		public string DirAttributeName { get; set; }
		public string RootDefinedDirAttributeName { get; set; }
		public MetaAtribNode ParentDirAttrib { get; private set; }
		public string ParentNodeId { get; set; }
		public MetaConfigNode Parent { get; private set; }
		public List<MetaAtribNode> Verwijzingen { get; private set; }
		public bool LaagKeysToegestaan { get; set; }
		/// <summary>
		/// Stays null until SetActionString is called; until then DataTypeOms shows only the plain
		/// type name.
		/// </summary>
		private MetaActionString _actionString = null;
		/// <summary>
		/// Filled from a '|'-separated list of method names looked up on the member's declaring
		/// type.
		/// </summary>
		public List<MethodInfo> ControleFuncs = new List<MethodInfo>();
		public List<MethodInfo> PreControleFuncs = new List<MethodInfo>();

		private MetaAtribNode()
		{ }

		public MetaAtribNode(MemberInfo m, object attribute, MetaConfigNode node)
		{
			// Parent is set only here, so a node built through the private constructor has no
			// Parent and its Path starts at "/@".
			ParentNodeId = node.NodeId;
			Parent = node;
			AttribuutName = Inventor.GetFieldValue(m);
			OwnerType = m.DeclaringType;

			string s = Inventor.GetParValue(attribute, "AttribuutType");
			AttribuutType = Inventor.GetEnumFromNaam<enumAttType>(s);

			Uitleg = Inventor.GetParValue(attribute, "Uitleg");
			Verplicht = Inventor.MakeBool(Inventor.GetParValue(attribute, "Verplicht"));
			IsUniek = Inventor.MakeBool(Inventor.GetParValue(attribute, "IsUniek"));

			Obsolete = Inventor.MakeBool(Inventor.GetParValue(attribute, "IsObsolete"));
			string obsoleteSev = Inventor.GetParValue(attribute, "ObsoleteSeverity");
			ObsoleteSeverity = Inventor.GetEnumFromNaam<enumSeverity>(obsoleteSev);

			RootDefinedDirAttributeName = Inventor.GetParValue(attribute, "RootDefinedDirAttributeName");

			// The default is fetched as a raw object, not a string, so CalcDefaultValue can check
			// its runtime type against AttribuutType.
			object raw = Inventor.GetParObjectValue(m, attribute, "DefaultValue");
			DefaultValue = CalcDefaultValue(raw, AttribuutType);

			_defaultOms = (string)Inventor.GetParObjectValue(m, attribute, "DefaultOms");

			ActionStringNaam = Inventor.GetParValue(attribute, "ActionStringNaam");

			Verwijzingen = new List<MetaAtribNode>();
			_verwijzingNodeID = Inventor.GetParValue(attribute, "VerwijzingNodeID");
			_verwijzingAttribName = Inventor.GetParValue(attribute, "VerwijzingAttribName");
			XPathFK = Inventor.GetParValue(attribute, "XPathFK");

			DirIsResources = Inventor.MakeBool(Inventor.GetParValue(attribute, "DirIsResources"));
			DirName = Inventor.GetParValue(attribute, "DirName");
			DirNodeName = Inventor.GetParValue(attribute, "DirNodeName");
			DirAttributeName = Inventor.GetParValue(attribute, "DirAttributeName");

			LaagKeysToegestaan = Inventor.MakeBool(Inventor.GetParValue(attribute, "LaagKeysToegestaan"));

			string pp = Inventor.GetParValue(attribute, "ControleFuncs");
			string[] delim = new string[] { "|" };
			// StringSplitOptions.None keeps empty pieces. For example, "A||B" gives "A", "" and
			// "B"; the empty piece is skipped below, and A and B are resolved.
			string[] p = pp.Split(delim, StringSplitOptions.None);

			foreach (string t in p)
				if (t != string.Empty)
				{
					// Type.GetMethod(string) only finds public methods by name; whatever it
					// returns is appended unchecked.
					MethodInfo m1 = m.DeclaringType.GetMethod(t);
					ControleFuncs.Add(m1);
				}

			pp = Inventor.GetParValue(attribute, "PreControleFuncs");
			p = pp.Split(delim, StringSplitOptions.None);

			foreach (string t in p)
				if (t != string.Empty)
				{
					MethodInfo m1 = m.DeclaringType.GetMethod(t);
					PreControleFuncs.Add(m1);
				}

			Opties = Inventor.GetStringArrayValue(attribute, "Opties");
			OptiesUitleg = Inventor.GetStringArrayValue(attribute, "OptiesUitleg");
			Substituties = Inventor.GetStringArrayValue(attribute, "Substituties");
			SubstitutiesUitleg = Inventor.GetStringArrayValue(attribute, "SubstitutiesUitleg");
		}

		public string DataTypeOms
		{
			get
			{
				// Computed before the type check, but its text is appended only for ActionString
				// attributes with a definition set. For example, a single-keyword definition whose
				// enum names are B and A, with ActionStringNaam "X", gives "Enkelvoudige
				// ActionString->X{A|B}".
				string acsKeyWords = GetActionStringKeyWords(_actionString);

				string s = AttribuutType.ToString();
				if (AttribuutType == enumAttType.ActionString && _actionString != null)
				{
					string enkelvoudig = (_actionString.HasSingleKeyWord ? "Enkelvoudige " : "");
					s = enkelvoudig + s + "->" + ActionStringNaam + acsKeyWords;
				}
				return s;
			}
		}

		/// <summary>
		/// Builds "{name|name}" from the definition's enum names, sorted alphabetically. It returns
		/// an empty string when the definition is null, has no EnumType, or EnumType is not an
		/// enum.
		/// </summary>
		private string GetActionStringKeyWords(MetaActionString def)
		{
			string acsKeyWords = string.Empty;

			if (def != null && def.EnumType != null)
			{
				Type t = def.EnumType;
				if (t.IsEnum)
				{
					var names = Enum.GetNames(t).OrderBy(x => x);
					acsKeyWords = "{" + string.Join("|", names) + "}";
				}
			}

			return acsKeyWords;
		}

		public void SetActionString(MetaActionString value)
		{
			_actionString = value;
		}

		/// <summary>
		/// Tries the explicit VerwijzingNodeID/VerwijzingAttribName reference first, taking every
		/// matching attribute on every matching node. Only when that finds nothing does it fall
		/// back to a fixed node/attribute pair chosen by AttribuutType. Verwijzingen is only
		/// appended to, so each call adds its matches again.
		/// </summary>
		public void SetVerwijzing(List<MetaConfigNode> lijst)
		{
			if (!string.IsNullOrEmpty(_verwijzingNodeID) && !string.IsNullOrEmpty(_verwijzingAttribName))
			{
				foreach (MetaConfigNode x in lijst.Where(x => x.NodeId == _verwijzingNodeID))
					foreach (MetaAtribNode attrib in x.Attribs.Where(x => x.AttribuutName == _verwijzingAttribName))
						Verwijzingen.Add(attrib);
			}

			if (Verwijzingen.Count() == 0)
			{
				if (AttribuutType == enumAttType.SpelBelCode)
				{
					// The fallback takes the first attribute of that name from every node with
					// that ID, so several targets can result.
					var list = GetAttribsFromNodeList(lijst, "ndSpelBellen", "ID");
					foreach (var item in list)
						Verwijzingen.Add(item);
				}
				else if (AttribuutType == enumAttType.GeluidCode)
				{
					var list = GetAttribsFromNodeList(lijst, "ndGeluid", "Code");
					foreach (var item in list)
						Verwijzingen.Add(item);
				}
				else if (AttribuutType == enumAttType.PopUpImageID)
				{
					var list = GetAttribsFromNodeList(lijst, "ndPopUpImage", "ID");
					foreach (var item in list)
						Verwijzingen.Add(item);
				}
				else if (AttribuutType == enumAttType.SpelTellerBasisID)
				{
					var list = GetAttribsFromNodeList(lijst, "ndSpelTeller", "BasisID");
					foreach (var item in list)
						Verwijzingen.Add(item);
				}
			}
		}

		/// <summary>
		/// RootDefinedDirAttributeName overrides the DirNodeName/DirAttributeName pair and
		/// redirects the lookup to ndRoot. ParentDirAttrib stays null when nothing matches.
		/// </summary>
		public void SetParentDirAttrib(List<MetaConfigNode> lijst)
		{
			string nodeId = DirNodeName;
			string atribName = DirAttributeName;
			if (!string.IsNullOrEmpty(RootDefinedDirAttributeName))
			{
				nodeId = "ndRoot";
				atribName = RootDefinedDirAttributeName;
			}

			ParentDirAttrib =
				GetNodes(lijst, nodeId, atribName).FirstOrDefault();
		}

		/// <summary>
		/// Unlike GetAttribsFromNodeList, this collects every matching attribute per node. It
		/// returns an empty list when either name is null or empty.
		/// </summary>
		private static List<MetaAtribNode> GetNodes(List<MetaConfigNode> lijst, string nodeID, string attribName)
		{
			List<MetaAtribNode> list = new List<MetaAtribNode>();
			if (!string.IsNullOrEmpty(nodeID) && !string.IsNullOrEmpty(attribName))
			{
				foreach (MetaConfigNode x in lijst.Where(x => x.NodeId == nodeID))
					foreach (MetaAtribNode attrib in x.Attribs.Where(x => x.AttribuutName == attribName))
						list.Add(attrib);
			}

			return list;
		}

		public string Path
		{
			get
			{
				string res = "/@" + AttribuutName;
				if (Parent != null)
					res = Parent.XPath + res;

				return res;
			}
		}

		/// <summary>
		/// The checks run in priority order: the Verplicht markers, then _defaultOms, then
		/// DefaultValue, then a type-based placeholder. A type not listed, such as Int with no
		/// default, yields an empty string.
		/// </summary>
		public string DefaultValueOms
		{
			get
			{
				string result = string.Empty;

				if (Verplicht)
				{
					if (IsUniek)
						result = "<verplicht, uniek>";
					else
						result = "<verplicht>";
				}
				else if (!String.IsNullOrEmpty(_defaultOms))
					result = "<" + _defaultOms + ">";
				else if (!String.IsNullOrEmpty(DefaultValue))
					result = DefaultValue;
				else
				{
					if (AttribuutType == enumAttType.Bestand)
						result = "<geen>";
					else if (AttribuutType == enumAttType.DynamischBestand)
						result = "<geen>";
					else if (AttribuutType == enumAttType.ActionString)
						result = "<geen>";
					else if (AttribuutType == enumAttType.GeluidCode)
						result = "<geen>";
					else if (AttribuutType == enumAttType.SpelBelCode)
						result = "<geen>";
					else if (AttribuutType == enumAttType.PopUpImageID)
						result = "<geen>";
					else if (AttribuutType == enumAttType.SpelTellerBasisID)
						result = "<geen>";
					else if (AttribuutType == enumAttType.String && !Verplicht)
						result = "<leeg>";
					else if (AttribuutType == enumAttType.TekstControlValue && !Verplicht)
						result = "<leeg>";
					else if (AttribuutType == enumAttType.BestandOfDir)
						result = "<geen>";
				}

				return result;
			}
		}

		/// <summary>
		/// Normalises the raw default to a string, and a null raw value gives an empty string. For
		/// Int, only an actual int survives: 5 gives "5" but the string "5" gives "". For Double,
		/// the value is kept only if XmlHelper.IsDouble accepts its string form. For Bool, anything
		/// not a bool becomes "False". Every other type uses ToString unchanged.
		/// </summary>
		private static string CalcDefaultValue(object raw, enumAttType attributeType)
		{
			string result = string.Empty;

			if (raw != null)
			{
				if (attributeType == enumAttType.Int)
				{
					if (raw.GetType() == typeof(int))
						result = raw.ToString();
				}
				else if (attributeType == enumAttType.Double)
				{
					if (XmlHelper.IsDouble(raw.ToString()))
						result = raw.ToString();
				}
				else if (attributeType == enumAttType.Bool)
				{
					if (raw.GetType() == typeof(bool))
						result = raw.ToString();
					else
						result = bool.FalseString;
				}
				else
					result = raw.ToString();
			}

			return result;
		}

		/// <summary>
		/// Checks each node whose NodeId matches and keeps only its first attribute of that name.
		/// Nodes without one are skipped, not represented by null.
		/// </summary>
		private List<MetaAtribNode> GetAttribsFromNodeList(List<MetaConfigNode> lijst, string nodeID, string attributeName)
		{
			List<MetaAtribNode> list = new List<MetaAtribNode>();

			IEnumerable<MetaConfigNode> pnist = lijst.Where(x => x.NodeId == nodeID);
			foreach (MetaConfigNode node in pnist)
			{
				MetaAtribNode atrib = node.Attribs.FirstOrDefault(x => x.AttribuutName == attributeName);
				if (atrib != null)
					list.Add(atrib);
			}

			return list;
		}
	}
}
