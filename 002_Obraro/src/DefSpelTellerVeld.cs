/*
 * Holds one Veld child of a SpelTeller, its data type and start value, read from attributes with
 * the fallbacks tekst and empty string. DefSpelTeller builds its Velden list from these, and
 * ITellerVeld users read the start value through Value.
 */
using System.Xml;

namespace Obraro
{
	/// <summary>
	/// Definitie van een uitbreiding (niet standaard veld bij gewone teller) van een spelteller,
	/// </summary>
	public class DefSpelTellerVeld : DefBase, ITellerVeld
	{
		//
		//  Statische constanten
		//
		[Nd(nameof(DefSpelTeller.ndSpelTeller), "Uitbreidings veld.", enumKardinaliteit.Onbepaald)]
		public const string ndSpelTellerVeld = "Veld";

		[AttStd(nameof(ndSpelTellerVeld), "Type die aangeeft om wat voor veld (datatype) het gaat.", enumAttType.String, DefaultValue = "tekst", Opties = new[] { "tekst", "integer" })]
		public const string attVeldType = "VeldType";

		[AttStd(nameof(ndSpelTellerVeld), "Waarde waarmee het veld geinitialiseerd wordt. Let op: dit mag zowel een (lege) string zijn, als een score cmd die een waarde ophaalt uit een score file. Igv van een commando wordt het commando uitgevoerd op het moment dat het veld geinitialiseerd wordt.", enumAttType.TekstStartWaardeCmd, DefaultValue = "")]
		public const string attStartWaarde = "StartWaarde";

		//
		//  Properties
		//
		public enumSpelTellerVeldType VeldType { get; private set; }
		public string StartWaarde { get; private set; }

		/// <summary>
		/// Returns the raw StartWaarde text as configured; a score command placed there comes back
		/// unevaluated.
		/// </summary>
		public string Value => StartWaarde;


		public DefSpelTellerVeld(XmlNode node)
		{
			VeldType = XmlHelper.GetEnumValue<enumSpelTellerVeldType>(node, attVeldType, enumSpelTellerVeldType.tekst);
			StartWaarde = XmlHelper.GetStringAttribute(node, attStartWaarde, string.Empty);
		}
	}
}
