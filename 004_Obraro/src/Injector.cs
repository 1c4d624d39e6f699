/*
 * Applies configuration templates to the elements that reference them. InjectTemplates reads the
 * Template children of the root, walks the tree along the metadata from Inventor.GetConfigRoot,
 * and copies template values onto each element with a Template attribute. It then removes that
 * attribute and, at the end, the Template nodes. The same root object is returned, modified in
 * place.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace Obraro
{
	public static class Injector
	{
		public static XmlElement InjectTemplates(XmlElement configRoot)
		{
			var templates = ReadTemplates(configRoot);
			// With no usable templates, nothing is changed, including Template attributes and
			// Template nodes.
			if(templates.Count != 0)
			{
				MetaConfigNode rootNode = Inventor.GetConfigRoot();

				TraverseNode(configRoot, rootNode, templates);

				RemoveTemplates(configRoot);
			}

			return configRoot;
		}

		static Dictionary<string, DefTemplate> ReadTemplates(XmlNode configRoot)
		{
			var templates = new Dictionary<string, DefTemplate>();
			XmlNodeList nodes = configRoot.SelectNodes(DefTemplate.ndTemplate);
			foreach(XmlNode node in nodes)
			{
				DefTemplate template = new DefTemplate(node);
				// Templates with an empty TemplateID, a TemplateID already seen (the first one
				// wins), or no values are skipped.
				if(template.TID != string.Empty)
				{
					if(!templates.ContainsKey(template.TID))
					{
						if(template.HasValues)
						{
							templates.Add(template.TID, template);
						}
					}
				}
			}
			return templates;
		}

		static void RemoveTemplates(XmlNode configRoot)
		{
			// The matches are copied to a list before any node is removed.
			List<XmlNode> nodeList = configRoot.SelectNodes(DefTemplate.ndTemplate).Cast<XmlNode>().ToList();
			foreach(XmlNode node in nodeList)
			{
				configRoot.RemoveChild(node);
			}
		}


		static void TraverseNode(XmlNode configNode, MetaConfigNode metaNode, Dictionary<string, DefTemplate> templates)
		{
			foreach(var metaKid in metaNode.Children)
			{
				// Only direct children whose names appear in the metadata are visited.
				XmlNodeList kids = configNode.SelectNodes("./" + metaKid.NodeName);
				foreach(XmlNode kid in kids)
				{
					var elementKid = (kid as XmlElement);
					if(elementKid != null)
					{
						string templ = XmlHelper.GetStringAttribute(elementKid, DefTemplate.attTIDS, "");
						if(templ != string.Empty)
						{
							DoInject(elementKid, metaKid, templates, templ);
						}
						// The reference is removed from every visited element, whether or not any
						// template matched.
						elementKid.RemoveAttribute(DefTemplate.attTIDS);
					}
					TraverseNode(kid, metaKid, templates);
				}
			}
		}

		static void DoInject(XmlElement configNode, MetaConfigNode metaNode, Dictionary<string, DefTemplate> templates, string TIDstring)
		{
			// Templates are applied in list order. For "A|B" where both set the same attribute, a
			// non-forcing B leaves A's value in place, while a forcing B overwrites it.
			var TIDs = TIDstring.Split('|');
			foreach(var TID in TIDs)
			{
				if(TID != string.Empty)
				{
					if(templates.ContainsKey(TID))
					{
						DefTemplate template = templates[TID];
						// Only attributes declared in the node's metadata are injected; other
						// template values are ignored for this node.
						foreach(var metaAttrib in metaNode.Attribs)
						{
							string attName = metaAttrib.AttribuutName;
							if(template.HasValue(attName))
							{
								if(template.ForceValues || !configNode.HasAttribute(attName))
								{
									string tVal = template.GetValue(attName);
									configNode.SetAttribute(attName, tVal);
								}
							}
						}
					}
				}
			}
		}

	}
}
