using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
	/// <summary>
	/// Declaratie/beschrijving van een enkele teller met de velden die vanuit XML-speldata gevuld kunnen worden.
	/// </summary>
	public class DefSpelTellerBase : DefBase
	{
		//
		//  Properties
		//
		public string BasisID { get; protected set; }

		/// <summary>
		/// Indicator of aan het einde van de TellerID een volgnummer geplakt wordt.
		/// True: de teller wordt uitgesplitst naar groep of heeft een minimaal groep aantal groter dan 1.
		/// False: Naam van de teller krijgt geen volgnummer.
		/// </summary>
		public bool HasVolgnummer
		{
			// A GroepMinAantal of exactly 1 does not count. With no GroepNaam, such a counter is
			// named "Score", not "Score0".
			get { return !string.IsNullOrEmpty(GroepNaam) || GroepMinAantal > 1; }
		}


		/// <summary>
		/// Lijst met alle onderscheidende vraagsoorten WaarnerKanMeerdereTellersVanZelfdeSoortWordenGebruikt. Welk type staan precies in BasisID's en de bijbehorende volgletter (Code).
		/// Voorbeeld: VraagGesteld_3.
		/// </summary>
		public List<string> Toevoegingen { get; protected set; }


		public string GroepNaam { get; protected set; }
		public int GroepMinAantal { get; protected set; }
		public int Event { get; protected set; }
		public string SysteemTeller { get; protected set; }
		public bool IsGlobal { get; protected set; }
		public int Modulo { get; protected set; }
		protected string DataPad { get; set; }
		public string StartWaarde { get; protected set; }

		public enumDataPadFormat DataPadFormat { get; protected set; }
		#region Constructor en static methodes
		/// <summary>
		/// Reads nothing from the node; the derived constructor fills all properties.
		/// </summary>
		public DefSpelTellerBase(XmlNode node)
		{
			Event = 0;
			Toevoegingen = new List<string>();
		}
		#endregion

		/// <summary>
		/// Hook called from the derived constructor after the standard attributes are read.
		/// </summary>
		protected virtual void ReadSpelProperties(XmlNode node)
		{

		}

		protected virtual IEnumerable<string> ReadToevoegingen(XmlNode node)
		{
			return new string[0];
		}

		/// <summary>
		/// Gebruikt voor het produceren van TellerID-lijst.
		/// </summary>
		/// <returns></returns>
		protected string[] GetBasisParts()
		{
			string[] result;
			// An empty BasisID yields no parts, so all ID lists built from it stay empty.
			if (string.IsNullOrEmpty(BasisID))
				result = new string[] { };
			else if (Toevoegingen.Count() == 0)
				result = new[] { BasisID };
			else
			{
				var bidtmp = BasisID;
				// The closing underscore keeps an index apart from the code: "Vraag_aap_" + 1
				// gives "Vraag_aap_1".
				result = Toevoegingen.Select(x => bidtmp + "_" + x + "_").ToArray();
			}

			return result;
		}

		/// <summary>
		/// Geef de toevoegingrelevante delen van de SpelTeller naam.
		/// </summary>
		/// <param name="toevoeging"></param>
		/// <returns></returns>
		protected string GetToevoegingPart(string toevoeging)
		{
			var result = string.Empty;
			if (!string.IsNullOrEmpty(toevoeging))
			{
				// Lowercased because Toevoegingen is stored in lowercase. A code that is not
				// listed adds nothing.
				var lowerToevoeging = toevoeging.ToLower();
				if (Toevoegingen.Contains(lowerToevoeging))
					result = "_" + lowerToevoeging + "_";
			}
			return result;
		}
	}
}
