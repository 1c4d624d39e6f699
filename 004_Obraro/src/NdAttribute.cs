/*
 * Describes an XML node for the element it is applied to, possibly several times. The constructor
 * fixes parent node id, explanation and cardinality, while named settings such as XmlType (default
 * Config), ControleFuncs, IsRoot, KanOpHogerNiveau or IsVoorwerpRef can be set per usage.
 */
using System;

namespace Obraro
{
	[AttributeUsage(AttributeTargets.All,  AllowMultiple=true)]
	public class NdAttribute : Attribute
	{
		//Waarde API
		//-------------------------------------------------------------------------
		public readonly string ParentNodeId;
		public readonly string Uitleg;
		public readonly enumKardinaliteit Aantal;

		//Standaard waarden
		//-------------------------------------------------------------------------
		public bool IsObsolete= false;
		public bool WordtGecreeerd = false; //wordt de node wel of niet met DoNodeMaken gecreeerd 
		public  enumXmlType XmlType = enumXmlType.Config; //Wordt nu standaard als configxml beschouwd
		public string ControleFuncs = "";
		public bool HasContent;
		public bool IsRoot = false;
		public bool KanOpHogerNiveau = false;
		public bool IsVoorwerpRef = false;

		//=============================================================================================
		public NdAttribute (
				string parentNodeId,
				string uitleg,
				enumKardinaliteit aantal
				)
		{
			ParentNodeId = parentNodeId;
			Uitleg = uitleg;
			Aantal = aantal;
		}
	}
}
