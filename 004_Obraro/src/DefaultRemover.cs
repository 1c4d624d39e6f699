/*
 * Cleans a configuration tree in two passes. The first walks the element tree alongside the
 * metadata tree and writes back, through SetAttribute, each declared attribute that is present.
 * The second removes, recursively, every attribute whose name contains an underscore. The rewrite
 * runs first, so values are read while the underscore attributes are still present.
 */
using System.Xml;
using System;
using System.Xml.Schema;

namespace Obraro
{
	public static class DefaultRemover
	{
		public static void CleanNode(XmlElement root, MetaConfigNode metaNode)
		{
            if (root != null)
            {
                DoWriteDefaults(metaNode, root);
                RemoveDefaultAttribs(root);
            }
		}

		static void DoWriteDefaults(MetaConfigNode metaNode, XmlNode node)
		{
			XmlElement element = node as XmlElement;
			foreach(var att in metaNode.Attribs)
			{
				WriteDefaultToAttribute(element, att.AttribuutName);
			}
			foreach(var child in metaNode.Children)
			{
				// A plain node name as XPath selects only direct children with that name.
				XmlNodeList children = node.SelectNodes(child.NodeName);
				foreach(XmlNode childNode in children)
				{
					DoWriteDefaults(child, childNode);
				}
			}
		}
		/// <summary>
		/// Only attributes that already exist are rewritten; missing ones are not added.
		/// </summary>
		static void WriteDefaultToAttribute(XmlElement node, string attributeName)
		{
			if(node != null)
			{
				bool att = XmlHelper.HasAttribute(node, attributeName);
                if (att)
                {
                    string attVal = XmlHelper.GetStringAttribute(node, attributeName, null);
                    if (attVal != null)
                    {
                        node.SetAttribute(attributeName, attVal);
                    }
                }
			}
		}

		static void RemoveDefaultAttribs(XmlElement node)
		{
			if(node != null)
			{
				XmlAttributeCollection attribs = node.Attributes;
				// Walks backwards because RemoveAttribute shrinks the collection, and a forward
				// index would skip the attribute after each one removed.
				int count = attribs.Count;
				while(count > 0)
				{
					count--;
					string name = attribs[count].Name;
					if(name.IndexOf("_") > -1)
					{
						node.RemoveAttribute(name);
					}
				}
				foreach(XmlNode childNode in node.ChildNodes)
				{
					// Non-element children become null and are ignored by the null check.
					RemoveDefaultAttribs(childNode as XmlElement);
				}
			}
		}

	}
}
