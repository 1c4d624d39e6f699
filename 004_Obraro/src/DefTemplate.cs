/*
 * Holds one Template element from the configuration. It keeps the TemplateID, the ForceValues
 * flag, and every other attribute as a name/value pair that can be copied onto target nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace Obraro
{
	public class DefTemplate: DefBase
	{
		[Nd("", "Definitie van een template. Een template bevat 1 of meer attribuut-toekenningen. De template wordt toegepast op alle nodes waar het template-id (TID) voorkomt in de pipe delimited TID-lijst. Attribuut: _TIDs", enumKardinaliteit.Onbepaald)]
		public const string ndTemplate = "Template";

		[AttStd("ndTemplate", "Template Identifier: Unieke sleutel voor de template.", enumAttType.String, Verplicht = true)]
		public const string attTID = "TemplateID";

		/// <summary>
		/// ForceValues decides whether template values overwrite attributes already on a node, or
		/// only fill in missing ones.
		/// </summary>
		[AttStd("ndTemplate", "Als deze vlag true is, dan heeft de template een dwingend karakter. Igv false geeft zij enkel defaultwaarden.", enumAttType.Bool, DefaultValue = false)]
		public const string attForceValues = "ForceValues";

		public string TID { get; private set; }
		
		public bool ForceValues { get; private set; }
		Dictionary<string, string> _values = new Dictionary<string, string>();

		DefTemplate()
		{
		}

		public DefTemplate(XmlNode templateNode)
		{
			TID = XmlHelper.GetStringAttribute(templateNode, attTID, "");
			ForceValues = XmlHelper.GetBoolAttributeValue(templateNode, attForceValues, false);
			XmlElement element = templateNode as XmlElement;
			if(element != null)
			{
				XmlAttributeCollection attribs = element.Attributes;
				foreach(XmlAttribute attrib in attribs)
				{
					// The identifier and the flag are excluded so they are never copied onto
					// target nodes.
					if(attrib.Name != attTID && attrib.Name != attForceValues)
					{
						string tKey = attrib.Name;
						string tValue = attrib.Value;
						// Add cannot meet a duplicate key, because attribute names within one XML
						// element are unique.
						_values.Add(tKey, tValue);
					}
				}
			}
		}

		public bool HasValue(string attribName)
		{
			return _values.ContainsKey(attribName);
		}

		public string GetValue(string attribName)
		{
			// Returns null for a name the template does not set.
			string result = null;
			if(_values.ContainsKey(attribName))
				result = _values[attribName];
			return result;
		}

		/// <summary>
		/// Templates without any values are dropped when they are read in Injector.
		/// </summary>
		public bool HasValues { get { return _values.Count > 0; } }
	}


}
