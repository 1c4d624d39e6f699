/*
 * Holds a string key with a changeable value. It builds lists of such pairs either by pairing two
 * arrays index by index or from every attribute of an XML element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace Obraro
{
	public class KVpair : IKVpair
	{
		public string Key { get; private set; }
		public string Value { get; set; }

		public KVpair(string key, string value)
		{
			this.Key = key;
			this.Value = value;
		}

		public static List<IKVpair> GetPairsFromArrays(string[] keys, string[] values)
		{
			var res = new List<IKVpair>();
			if (keys != null && values != null)
			{
				// Entries past the shorter array are dropped; e.g. 3 keys and 2 values give 2
				// pairs, and a null array gives an empty list.
				int stop = System.Math.Min(keys.Count(), values.Count());
				int i = -1;
				while (i < stop - 1)
				{
					i = i + 1;
					res.Add(new KVpair(keys[i], values[i]));
				}
			}
			return res;
		}

		public static List<IKVpair> GetPairsFromNode(XmlNode node)
		{
			var orgs = new List<IKVpair>();

			// A node that is not an element yields an empty list.
			var el = node as XmlElement;
			if (el != null)
			{
				XmlAttributeCollection atts = el.Attributes;

				foreach (XmlAttribute item in atts)
				{
					var name = item.Name;
					var value = item.Value;
					var newItem = new KVpair(name, value);
					orgs.Add(newItem);
				}
			}
			return orgs;

		}
	}
}
