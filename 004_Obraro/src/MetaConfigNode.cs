/*
 * Builds one node of a configuration tree from a reflected member and its attribute object. NodeId
 * is the member's name and NodeName comes from Inventor.GetFieldValue. Parent and Children are
 * linked by KoppelToParent or CloneToParent, and Attribs is filled from outside. XPath walks up
 * the Parent chain, and the lookup helpers search Attribs or descend through Children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro
{
	public class MetaConfigNode
	{
		private MemberInfo _srcMember;
		/// <summary>
		/// The source member and attribute are kept so that CloneToParent can rebuild an identical
		/// node under another parent.
		/// </summary>
		private object _srcAttribute;

		public string NodeName { get; private set; }
		public string NodeId { get; private set; }

		public enumXmlType XmlType { get; private set; }

		public string ParentNodeId { get; private set; }
		public string Uitleg { get; private set; }
		public enumKardinaliteit Cardinaliteit { get; private set; }
		public bool Obsolete { get; set; }
		public bool HasContent { get; set; }

		public bool IsRoot { get; set; }

		public bool KanOpHogerNiveau { get; set; }

		public bool IsKohnGenerated { get; set; }

		public bool IsVoorwerpRef { get; set; }

		public bool WordtGecreeerd { get; set; }

		public MetaConfigNode Parent { get; set; }

		public List<MethodInfo> ControleFuncs = new List<MethodInfo>();

		public List<MetaConfigNode> Children = new List<MetaConfigNode>();

		public List<MetaAtribNode> Attribs = new List<MetaAtribNode>();

		private MetaConfigNode()
		{ }

		public MetaConfigNode(MemberInfo m, object attribute)
		{
			_srcMember = m;
			_srcAttribute = attribute;
			NodeName = Inventor.GetFieldValue(m);
			NodeId = m.Name;

			string s = Inventor.GetParValue(attribute, "XmlType");
			XmlType = Inventor.GetEnumFromNaam<enumXmlType>(s);

			ParentNodeId = Inventor.GetParValue(attribute, "ParentNodeId");
			Uitleg = Inventor.GetParValue(attribute, "Uitleg");

			string pp = Inventor.GetParValue(attribute, "ControleFuncs");
			string[] delim = new string[] { "|" };
			string[] p = pp.Split(delim, System.StringSplitOptions.None);

			foreach (string t in p)
				if (t != string.Empty)
				{
					MethodInfo m1 = m.DeclaringType.GetMethod(t);
					ControleFuncs.Add(m1);
				}

			pp = Inventor.GetParValue(attribute, "Aantal");
			Cardinaliteit = Inventor.GetEnumFromNaam<enumKardinaliteit>(pp);
			Obsolete = Inventor.MakeBool(Inventor.GetParValue(attribute, "IsObsolete"));
			HasContent = Inventor.MakeBool(Inventor.GetParValue(attribute, "HasContent"));

			IsRoot = Inventor.MakeBool(Inventor.GetParValue(attribute, "IsRoot"));
			KanOpHogerNiveau = Inventor.MakeBool(Inventor.GetParValue(attribute, "KanOpHogerNiveau"));
			IsVoorwerpRef = Inventor.MakeBool(Inventor.GetParValue(attribute, "IsVoorwerpRef"));
			// Nodes built from metadata are never marked as generated; only a setter changes this
			// flag.
			IsKohnGenerated = false;
			WordtGecreeerd = Inventor.MakeBool(Inventor.GetParValue(attribute, "WordtGecreeerd"));
		}

		/// <summary>
		/// Looks for an attribute named NodeName + "_" + the given name. For example, node "Spel"
		/// and "Kleur" look for "Spel_Kleur".
		/// </summary>
		public bool HasDefaultAttribute(string attribuutName)
		{
			bool result = false;
			foreach (var attrib in Attribs)
			{
				string naam = NodeName + "_" + attribuutName;
				if (attrib.AttribuutName == naam)
				{
					result = true;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Links in both directions, so this node's Parent and the parent's Children stay
		/// consistent.
		/// </summary>
		public void KoppelToParent(MetaConfigNode parent)
		{
			this.Parent = parent;
			parent.Children.Add(this);
		}

		/// <summary>
		/// The clone is rebuilt from the stored member and attribute, so it starts with empty
		/// Attribs and Children. Only the constructor-set values and ControleFuncs carry over.
		/// </summary>
		public MetaConfigNode CloneToParent(MetaConfigNode parent)
		{
			MetaConfigNode result = new MetaConfigNode(_srcMember, _srcAttribute);
			result.Parent = parent;
			parent.Children.Add(result);
			return result;
		}

		public bool HasAttribuut(string attribuutName)
		{
			var obj = GetAttribuut(attribuutName);
			return obj != null;
		}

		/// <summary>
		/// Searches depth-first in Children order and stops at the first hit. A child's own Attribs
		/// are checked only when its NodeName equals tagName, but every child is searched
		/// recursively regardless of its name.
		/// </summary>
		public bool HasChildWithAttribuut(string tagName, string attribuutName)
		{
			bool result = false;
			int i = -1;
			int to = Children.Count() - 1;
			while (!result && i < to)
			{
				i++;
				var child = Children[i];
				if (tagName == child.NodeName)
				{
					foreach (var attribuut in child.Attribs)
					{
						if (attribuut.AttribuutName == attribuutName)
						{
							result = true;
							break;
						}
					}
				}

				if (!result)
					result = child.HasChildWithAttribuut(tagName, attribuutName);
			}

			return result;
		}

		public MetaAtribNode GetAttribuut(string attribuutName)
		{
			MetaAtribNode result = null;
			foreach (MetaAtribNode em in Attribs)
			{
				if (attribuutName == em.AttribuutName)
				{
					result = em;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Looks only at direct children, not deeper descendants.
		/// </summary>
		public bool HasVoorwerpNode
		{
			get
			{
				bool result = false;
				foreach (var child in Children)
					result = result || child.NodeName == "Voorwerp";

				return result;
			}
		}

		public bool HasChild(string tag)
		{
			return Children.Where(x => x.NodeName == tag).FirstOrDefault() != null;
		}

		/// <summary>
		/// Built recursively from the root down. For example, Root, then Spel, then Bal gives
		/// "/Root/Spel/Bal".
		/// </summary>
		public string XPath
		{
			get
			{
				string res = "/" + NodeName;
				if (Parent != null)
					res = Parent.XPath + res;

				return res;
			}
		}

		public bool HasAttrib(string naam)
		{
			return Attribs.Where(x => x.AttribuutName == naam).FirstOrDefault() != null;
		}

		public string CardinaliteitDesc
		{
			get
			{
				// "(0,1)" is the fallback for every cardinality not matched below.
				string result = "(0,1)";
				if (Cardinaliteit == enumKardinaliteit.PreciesEen)
					result = "(1,1)";
				else if (Cardinaliteit == enumKardinaliteit.Onbepaald)
					result = "(0, N)";
				else if (Cardinaliteit == enumKardinaliteit.EenOfMeer)
					result = "(1,N)";

				return result;
			}
		}
	}
}
