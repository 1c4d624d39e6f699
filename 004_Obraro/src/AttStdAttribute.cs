using System;

namespace Obraro
{
	//Opmerkingen:
	//WaardeBeperktTotOptieLijst	- Is standaard true, en is alleen false indien de lijst enkel als hint wordt gebruikt

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class AttStdAttribute : Attribute
	{
		//Private Variabelen
		//-------------------------------------------------------------------------------------
		private string _parentNodeId = string.Empty;

		//Waarde API
		//-------------------------------------------------------------------------------------
		public readonly string Uitleg;
		/// <summary>
		/// Opties and OptiesUitleg are parallel arrays; entry i of OptiesUitleg explains entry i of
		/// Opties, so both must have the same length.
		/// </summary>
		public string[] Opties;
		public string[] OptiesUitleg;
		/// <summary>
		/// Substituties and SubstitutiesUitleg are likewise paired by index.
		/// </summary>
		public string[] Substituties;
		public string[] SubstitutiesUitleg;

		//Gedefinieerd in AttStdAttribute is de compositie als volgt:
		//      optie[0] <--uitleg--> optieUitleg[0]
		//      optie[1] <--uitleg--> optieUitleg[1] 
		//                  .			.  
		//                  .           .
		//      optie[n] <--uitleg--> optieUitleg[n] 

		//Gedefinieerd in AttStdAttribute is de compositie als volgt:
		//      (waardeTeVervangen)     ===>     vervangendeWaarde[0] <--VervangendeUitleg[0]-->
		//      (waardeTeVervangen)     ===>     vervangendeWaarde[1] <--VervangendeUitleg[1]--> 
		//                  .			.  
		//                  .           .
		//      (waardeTeVervangen)     ===>     vervangendeWaarde[n] <--VervangendeUitleg[n]--> 

		//Instelbare optioneel waarden
		//-------------------------------------------------------------------------------------
		public enumAttType AttribuutType = enumAttType.String;
		/// <summary>
		/// Typed as object so a default of any attribute type can be given.
		/// </summary>
		public object DefaultValue = null;
		public object DefaultOms = null;
		public bool Verplicht = false; //default is optioneel
		public bool IsUniek = false; //bijv. versie-nummer
		public string XPathFK = string.Empty; //een verwijzing (bijvoorbeeld in een attribuut)
		public bool DirIsResources = false;
		public string DirName = string.Empty;
		public string DirNodeName = string.Empty;
		public string DirAttributeName = string.Empty;
		public string RootDefinedDirAttributeName = string.Empty;
		public string VerwijzingNodeID = string.Empty;
		public string VerwijzingAttribName = string.Empty;
		public string ControleFunc = string.Empty;
		public string ControleFuncs = string.Empty;
		public string PreControleFuncs = string.Empty;
		public bool IsObsolete = false;
		public enumSeverity ObsoleteSeverity = enumSeverity.Warning;
		public bool IsEditable = false;
		/// <summary>
		/// Set to true in the constructor; set it to false only when the list is just a hint.
		/// </summary>
		public bool WaardeBeperktTotOptieLijst;
		public bool LaagKeysToegestaan = false;
		/// <summary>
		/// When true, ParentNodeId returns empty, and the id passed to the constructor is ignored.
		/// </summary>
		public bool ParentIsRoot;
		public string ActionStringNaam = string.Empty;	//voor een property met type ActionString dient de enumnaam vastgelegd te worden die voor de handling moet worden gebruikt

		//=============================================================================================
		public AttStdAttribute(
			string parentNodeId,
			string uitleg,
			enumAttType attributeType
		)
		{
			_parentNodeId = parentNodeId;
			Uitleg = uitleg;
			AttribuutType = attributeType;
			WaardeBeperktTotOptieLijst = true;
		}

		//Property API
		//-------------------------------------------------------------------------
		public string ParentNodeId
			{
			get
				{
				// With ParentIsRoot set this stays empty, which stands for "no parent node".
				string parentID = string.Empty;
				if (!ParentIsRoot)
					{
					parentID = _parentNodeId;
					}
				return parentID;
				}
			}

		/// <summary>
		/// A new array is built on every read, so a caller that changes it does not affect later
		/// reads. The entries are upper case, so callers must compare in upper case or without
		/// regard to case.
		/// </summary>
		public string[] FalseValues
			{
			get
				{
				return new string []
				{
				"NO",
				"ONWAAR",
				"NEE",
				"FALSE"
				};
				}
			}

		/// <summary>
		/// Same as FalseValues: a fresh upper-case array on every read.
		/// </summary>
		public string[] TrueValues
			{
			get
				{
				return new string []
				{
				"YES",
				"WAAR",
				"JA",
				"TRUE"
				};
				}
			}
	}
}
