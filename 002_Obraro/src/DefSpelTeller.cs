/*
 * Reads one SpelTeller XML definition into counter settings, turns it into the counter IDs it
 * owns, and supplies static check functions for its attributes. The constants carrying Nd/AttStd
 * attributes describe the XML schema. The constructor reads those attributes, then the virtual
 * ReadToevoegingen and ReadSpelProperties hooks, then the Veld children. ExpandList collects
 * definitions from a section and from the root SpelTellers container, keeping the first per
 * BasisID. The ID builders combine BasisID, the lowercase Toevoegingen as "_code_" parts and, when
 * HasVolgnummer holds, a numeric index. Matches, GetDataPad and IndexToDataPad map such IDs back
 * to this definition and to a score-file path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
	/// <summary>
	/// Declaratie/beschrijving van een enkele teller.
	/// </summary>
	public class DefSpelTeller : DefSpelTellerBase
	{
		/// <summary>
		/// Kept apart from ndSpelTeller, whose value is the element name actually used in the XPath
		/// queries and child lookups below.
		/// </summary>
		public const string nkSpelTeller = "ndSpelTeller";

		/// <summary>
		/// Declares the optional (zero or one) root-level container; GetSpelTellerNode and
		/// ExpandList look for SpelTeller children under it.
		/// </summary>
		[Nd(nameof(XmlHelper.ndRoot), "Deze node bevat alle speltellers op rootniveau.", enumKardinaliteit.NulOfEen)]
		public const string ndSpelTellers = "SpelTellers";

		/// <summary>
		/// SpelTeller may appear any number of times under either the root SpelTellers container or
		/// a section, and both places are searched by the lookups below.
		/// </summary>
		[Nd(nameof(ndSpelTellers), "Definitie van 1 of meer (spel-specifieke) tellers.", enumKardinaliteit.Onbepaald)]
		[Nd(nameof(XmlHelper.ndSectie), "Definitie van 1 of meer (spel-specifieke) tellers.", enumKardinaliteit.Onbepaald)]
		public const string ndSpelTeller = "SpelTeller";

		//
		//  Generieke attributen
		//
		[AttStd(nameof(ndSpelTeller), "Unieke identifier van de spelteller. Let op: 1) BasisID mag NIET eindigen op een integer. 2) BasisID mag NIET beginnen met een $. 3) BasisID mag een underscore bevatten.", enumAttType.String, Verplicht = true, ControleFuncs = "CheckBasisID")]
		public const string attBasisID = "BasisID";

		// ----------------------------------------------
		// Zend /ontvang attributen
		// ----------------------------------------------
		public const string cAttGroepNaam = "GroepNaam";
		/// <summary>
		/// Same XML name as cAttGroepNaam; this constant carries the schema metadata, while the
		/// constructor reads the value through cAttGroepNaam. A non-empty value turns on
		/// HasVolgnummer, so IDs get an index suffix.
		/// </summary>
		[AttStd(nameof(ndSpelTeller), "Groep waarvoor de telling naar de verschillende leden uitgesplitst wordt. Let op: i.g.v. leeg vindt geen uitsplitsing plaats.", enumAttType.String, Opties = new[] { "", "Speler" }, OptiesUitleg = new[] {
			"Teller wordt niet uitgesplitst.",
					"Teller wordt uitgesplitst naar speler. D.w.z. er wordt per speler geteld hoe vaak een tegel in een gat van die speler wordt geplaatst."
		})]
		public const string attSpelTellerGroepNaam = "GroepNaam";

		/// <summary>
		/// Reader-side name used by ReadToevoegingen; attItemGroepen below holds the schema entry
		/// and is validated by CheckItemGroepen.
		/// </summary>
		public const string cAttItemGroepen = "ItemGroepen";
		[AttStd(nameof(ndSpelTeller), "Als teller uitgesplitst moet worden naar de vraag-categorieen, dan moet dit attribuut gevuld worden met een pipe-delimmited string van de categorie namen/codes. Dit zijn de waarden in het Naam-attribuut van de groep nodes.", enumAttType.String, ControleFuncs = "CheckItemGroepen")]
		public const string attItemGroepen = "ItemGroepen";

		/// <summary>
		/// Read into GroepMinAantal; a value above 1 turns on HasVolgnummer even without a
		/// GroepNaam, and indices below it are accepted for any group by the ID builders.
		/// </summary>
		[AttStd(nameof(ndSpelTeller), "Aantal leden die de groep minimaal bevat. Als deze waarde groter is dan 0, dan wordt bij een niet lege groepnaam minimaal dit aantal aangemaakt.", enumAttType.Int, Verplicht = false, DefaultValue = 0)]
		public const string attMinGroepAantal = "GroepMinAantal";

		/// <summary>
		/// Raw attribute names used when reading and cross-checking Event and SysteemTeller.
		/// </summary>
		public const string cAttEvent = "Event";
		public const string cAttSysteemTeller = "SysteemTeller";

		/// <summary>
		/// Event value that requires a filled SysteemTeller attribute (CheckEvent) and without
		/// which that attribute draws a warning (CheckSysteemTeller).
		/// </summary>
		public const string cEventSysteemTeller = "SysteemTeller";

		/// <summary>
		/// Read into IsGlobal; CheckBasisID turns a BasisID repeated across sections from a warning
		/// into an error when any copy has this flag.
		/// </summary>
		[AttStd(nameof(ndSpelTeller), "Als deze vlag true is, wordt de teller bij een level-overgang NIET gereset.", enumAttType.Bool, DefaultValue = false)]
		public const string attGlobal = "IsGlobal";

		[AttStd(nameof(ndSpelTeller), "Als deze waarde groter is dan 1, dan wordt een herhalende reeks gecreeerd:  0, 1, 2, ... (modulo - 1), 0, 1, 2, ... (modulo - 1), 0, 1, 2, ...", enumAttType.Int, DefaultValue = -1)]
		public const string attModulo = "Modulo";

		// ----------------------------------------------
		// Zend-only attributen
		// ----------------------------------------------
		[AttStd(nameof(ndSpelTeller), "DataPad die aangeeft waar teller naartoe geschreven wordt. <file>/<groep>/<code>. Hierbij is 'file' de naam van de score file zonder extensie. Als dit attribuut een geldig datapad bevat, dan wordt de teller iedere wijziging naar de opgegeven score-file geschreven.", enumAttType.TellerDataPad, DefaultValue = "")]
		public const string attDataPad = "DataPad";

		public const string cAttDataPadFormat = "DataPadFormat";
		/// <summary>
		/// Chooses which of the three path parts receives the counter's index in IndexToDataPad;
		/// the default Standaard leaves the path unchanged.
		/// </summary>
		[AttStd(nameof(ndSpelTeller), "Enumeratie die de relatie beschrijft tussen TellerID en het DataPad.", enumAttType.String, DefaultValue = enumDataPadFormat.Standaard, Opties = new[] { "", "IndexNaarFile", "IndexNaarGroep", "IndexNaarCode" }, OptiesUitleg = new[] {
			"Geen aanpassing.",
					"Volgnummer wordt toegevoegd aan file-sub-pad.",
					"Volgnummer wordt toegevoegd aan groep-sub-pad.",
					"Volgnummer wordt toegevoegd aan code-sub-pad."
		})]
		public const string attDataPadFormat = "DataPadFormat";

		[AttStd(nameof(ndSpelTeller), "Waarde waarmee de teller geinitialiseerd wordt. Let op: dit mag zowel een integer als een score cmd, die een waarde ophaalt uit een score file, zijn. Igv van een commando wordt het commando uitgevoerd op het moment dat de teller geinitialiseerd wordt.", enumAttType.IntStartWaardeCmd, DefaultValue = "")]
		public const string attStartWaarde = "StartWaarde";

		public const string cGroepNaamSpeler = "Speler"; // Een van de standaard groepen. Andere standaard groepen zijn gedefinieerd in de teller-def file.

		//
		//  Spel-specifieke attributen
		//
		[AttStd(nameof(ndSpelTeller), "Gebeurtenis die geteld wordt.", enumAttType.String, DefaultValue = "VraagBeantwoord", ControleFuncs = "CheckEvent", Opties = new[] { cEventSysteemTeller, "Geen", "VraagBeantwoord", "VraagGoedBeantwoord", "ScoreBehaald", "VraagGesteld" }, OptiesUitleg = new[] {
			"Systeemteller wijziging.",
					"Er is geen event in de spel-logica die maakt dat de teller ophoogt.",
					"Vraag beantwoord. Uitsplitsbaar naar speler",
					"Vraag goed beantwoord. Uitsplitsbaar naar speler",
					"Score gehaald. Uitsplitsbaar naar speler",
					"Er is een vraag gesteld en beantwoord. NIET uitsplitsbaar naar speler."
		})]
		public const string attEvent = "Event";


		/// <summary>
		/// Only meaningful when Event is SysteemTeller; CheckEvent and CheckSysteemTeller keep
		/// these two attributes consistent.
		/// </summary>
		[AttStd(nameof(ndSpelTeller), "SysteemTeller waaraan de teller gekoppeld is.", enumAttType.String, ControleFuncs = "CheckSysteemTeller", Opties = new[] { "", "CurMoeilijkheidsgraad", "GeluidVlag", "LevelNr", "MinMoeilijkheidsgraad", "SpeelTijdInMs", "TijdVerstrekenInSec", "ScoreSpeler" }, OptiesUitleg = new[] {
			"Geen systeemteller.",
					"CurMoeilijkheidsgraad",
					"GeluidVlag",
					"LevelNr",
					"MinMoeilijkheidsgraad",
					"Tijd nodig om level-einde te bereiken. Let op: tot level einde is tellerwaarde 0. ",
					"Klok: Aantal verstreken seconden sinds level-start.",
					"Score behaald door spelers. Splitsbaar in 'Speler'."
		})]
		public const string attSysteemTeller = "SysteemTeller";


		#region Veld-def-lijst
		/// <summary>
		/// Extra fields declared by Veld child elements, filled as the last step of the
		/// constructor.
		/// </summary>
		public List<DefSpelTellerVeld> Velden { get; private set; }
		#endregion


		#region Constructor en static methodes
		/// <summary>
		/// Each attribute is read with an explicit fallback (empty string, 0, false, -1 or
		/// Standaard) passed to the XmlHelper call.
		/// </summary>
		public DefSpelTeller(XmlNode node)
			: base(node)
		{
			BasisID = XmlHelper.GetStringAttribute(node, attBasisID, string.Empty);

			// GroepNaam and GroepMinAantal together decide HasVolgnummer in the base class, which
			// every ID builder below consults.
			GroepNaam = XmlHelper.GetStringAttribute(node, cAttGroepNaam, string.Empty);
			GroepMinAantal = XmlHelper.GetIntAttributeValue(node, attMinGroepAantal, 0);
			SysteemTeller = XmlHelper.GetStringAttribute(node, cAttSysteemTeller, string.Empty);

			IsGlobal = XmlHelper.GetBoolAttributeValue(node, attGlobal, false);
			Modulo = XmlHelper.GetIntAttributeValue(node, attModulo, -1);
			DataPad = XmlHelper.GetStringAttribute(node, attDataPad, string.Empty);
			DataPadFormat = XmlHelper.GetEnumValue<enumDataPadFormat>(node, attDataPadFormat, enumDataPadFormat.Standaard);

			StartWaarde = XmlHelper.GetStringAttribute(node, attStartWaarde, string.Empty);

			// Replaces the list created by the base constructor, so only this reading fills it.
			Toevoegingen = new List<string>();
			// Item-group codes are lowercased and empty entries dropped; GetToevoegingPart and
			// CalcTellerID compare against this lowercase form, so matching ignores case. Example:
			// "Aap", "aap", "", "Noot" end up as "aap", "noot".
			var toevoegingenLC = from s in ReadToevoegingen(node).Where(x => !string.IsNullOrEmpty(x)) select s.ToLower();
			var edToevLC = toevoegingenLC.Distinct();
			Toevoegingen.AddRange(edToevLC);

			// Virtual hook; in this class it sets the Event property declared further down.
			ReadSpelProperties(node);

			// Lees de definitie van de velden die de SpelTeller moet bijhouden. Niet standaard
			Velden = XmlHelper.CreateDefLijst<DefSpelTellerVeld>(node, DefSpelTellerVeld.ndSpelTellerVeld);
		}


		/// <summary>
		/// Bepaald welke spelteller (uit het speldata-bestand) verantwoordelijk is voor de teller met id "tellerID"
		/// </summary>
		/// <param name="sectieNode"></param>
		/// <param name="basisID"></param>
		/// <returns></returns>
		public static XmlNode GetSpelTellerNode(XmlNode sectieNode, string basisID)
		{
			XmlNode result = null;

			// Verantwoordelijkheid voor deze teller ligt bij sectie:
			if (sectieNode != null)
			{
				// Relative XPath such as SpelTeller[@BasisID='Score'], so only direct children of
				// the section are matched.
				string path = $"{ndSpelTeller}[@{attBasisID}='{basisID}']";
				result = sectieNode.SelectSingleNode(path);
				// The section's own definition wins; the root SpelTellers container is consulted
				// only when the section has none with this BasisID.
				if (result == null)
				{
					// Verantwooorelijkheid ligt bij root: (op rootniveau altijd spelID's)
					XmlNode rootNode = sectieNode.ParentNode;
					if (rootNode != null)
					{
						// Prefixes the container, e.g. SpelTellers/SpelTeller[@BasisID='Score'],
						// evaluated from the section's parent.
						path = $"{ndSpelTellers}/{path}";
						result = rootNode.SelectSingleNode(path);
					}
				}
			}

			// Null when sectieNode is null or neither level defines the BasisID.
			return result;
		}


		/// <summary>
		/// Voeg toevoegingen toe van dit SpelTeller node (en van de SpelTeller van de SpelTellers-node op root niveau aan de target-lijst.
		/// </summary>
		/// <param name="targetLijst">De lijst waarin de speltellers terecht moeten komen. Kan eigen lijst van sectie zijn, of die van DefSpel</param>
		/// <param name="sectieNode">Spelteller-node van de sectie zelf.</param>
		public static void ExpandList(List<DefSpelTeller> targetLijst, XmlNode sectieNode)
		{
			// Eerst de definities in de sectie zelf:
			DoExpandTellerLijst(targetLijst, sectieNode);

			// Dan de definities bij het 'SpelTellers' element op root-niveau:
			XmlNode rootNode = XmlHelper.GetParentNode(sectieNode);
			// Root-level definitions are added after the section's, so the duplicate check in
			// DoExpandTellerLijst lets a section definition shadow a root one with the same
			// BasisID.
			XmlElement baseNode = XmlHelper.GetChild(rootNode, ndSpelTellers);
			DoExpandTellerLijst(targetLijst, baseNode);
		}


		private static void DoExpandTellerLijst(List<DefSpelTeller> targetLijst, XmlNode parentNode)
		{
			List<XmlNode> xmlNodes = XmlHelper.GetChildNodes(parentNode, ndSpelTeller);
			foreach (XmlNode node in xmlNodes)
			{
				DefSpelTeller teller = new DefSpelTeller(node);
				// Every node is parsed, but it is kept only with a non-empty BasisID not yet in
				// targetLijst; the first definition for an ID, in list order, is the one that
				// stays.
				if (teller.BasisID != string.Empty && !targetLijst.Exists(x => x.BasisID == teller.BasisID))
				{
					targetLijst.Add(teller);
				}
			}
		}
		#endregion Constructor en static methodes


		#region Control-functies
		/// <summary>
		/// Controlefunctie: in SpeldataService.CheckSpelnodes, namens DefSpelTeller, aangeroepen voor het attribuut BasisID.
		/// </summary>
		/// <param name="tellerNode"></param>
		/// <param name="attrib"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string CheckBasisID(XmlElement tellerNode, MetaAtribNode attrib, CheckData data)
		{
			// Always returns an empty string; findings go through data.CreateError, and the checks
			// run independently, so one BasisID can collect several errors.
			string result = string.Empty;
			XmlElement rootNode = XmlHelper.GetRootNode(tellerNode);
			if (tellerNode != null)
			{
				// Alleen controleren als er een waarde is ingevuld.
				string basisID = XmlHelper.GetStringAttribute(tellerNode, attBasisID, string.Empty);
				// An empty BasisID is not checked here; the attribute is marked Verplicht in its
				// metadata.
				if (!string.IsNullOrEmpty(basisID))
				{
					// Compares against the BasisIDs exposed by a fresh SysteemTellerManager.
					SysteemTellerManager sysTellerMgr = new SysteemTellerManager();

					// Controle 1: Mag reffen naar sysTeller niet
					if (Lib.BevatString(sysTellerMgr.BasisIDs, basisID))
					{
						string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " niet toegestaan, want dit is al een systeem-teller.";
						data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
					}

					// Controle 2: Beginnende geheel getallen niet toegestaan
					if (TellerManager.IsHiddenTeller(basisID))
					{
						string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " begint met een integer. Dit is niet toegestaan. Deze is gereserveerd voor hidden tellers.";
						data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
					}

					// Controle 2: Eindigende geheel getallen niet toegestaan
					int offset = TellerStatusBasis.GetVolgnummer(basisID);
					// GetVolgnummer returns -1 when it finds no trailing number; any other value
					// means the ID already ends in a number that would clash with the group
					// indices the ID builders append.
					if (offset > -1)
					{
						string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " eindigt op een integer. Dit is niet toegestaan. Reden: bij uitsplitsen naar groep worden indices toegevoegd. Dit geeft conflicten.";
						data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
					}

					// Controle 3: Underscore niet toegstaan
					if (basisID.Contains('_'))
					{
						string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " bevat een underscore. Dit is niet toegestaan. Reden: dit kan conflicten geven. Bij gebruik van codes worden tellerID's uitgebreid met codes tussen underscores.";
						data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
					}

					bool isGlobalTeller = XmlHelper.GetBoolAttributeValue(tellerNode, attGlobal, false);

					// Controle 4: Een sectie-teller mag niet ook als teller op rootniveau gedefinieerd worden.
					XmlElement sectieNode = XmlHelper.GetSectieNode(tellerNode);
					// A node with an enclosing section counts as a section counter; otherwise it
					// is treated as a root-level one.
					bool isSectieTeller = sectieNode != null;
					if (isSectieTeller)
					{
						// Looks from the document root for a root-level definition with the same
						// BasisID; the identity test skips the node itself.
						string path = $"SpelTellers/{ndSpelTeller}[@{attBasisID}='{basisID}']";
						XmlNode other = rootNode.SelectSingleNode(path);

						if (other != null && other != tellerNode)
						{
							string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " komt ook voor als root-node-level teller. Dit is niet toegestaan!";
							data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
						}
					}

					// Controle 5: BasisID moet uniek zijn op hetzelfde niveau
					if (!isSectieTeller)
					{
						string path = $"SpelTellers/{ndSpelTeller}[@{attBasisID}='{basisID}']";
						XmlNodeList nodesRoot = rootNode.SelectNodes(path);
						// Reporting only on the first match keeps a duplicate from being reported
						// once per copy; with three copies only the first gets the error.
						if (nodesRoot.Count > 1 && nodesRoot[0] == tellerNode)
						{
							string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " niet uniek: wordt meer dan 1X op root-niveau gedefinieerd.";
							data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
						}
					}

					if (isSectieTeller)
					{
						string path = $"{ndSpelTeller}[@{attBasisID}='{basisID}']";
						XmlNodeList nodesSectie = sectieNode.SelectNodes(path);
						// Same first-match rule, applied within the section.
						if (nodesSectie.Count > 1 && nodesSectie[0] == tellerNode)
						{
							string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " niet uniek: wordt meer dan 1X binnen de sectie gedefinieerd.";
							data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
						}
					}

					// Controle 6: BasisID mag niet in meerdere secties gedefinieerd worden - kan altijd voor problemen gaan zorgen als het attribuut dezelfde waarde heeft.
					if (isSectieTeller)
					{
						// Searches all Sectie elements directly under the root for this BasisID.
						string path = $"Sectie/{ndSpelTeller}[@{attBasisID}='{basisID}']";
						XmlNodeList nodes = rootNode.SelectNodes(path);
						// Only the first section copy reports; all copies are then checked for
						// IsGlobal, making the finding an error if any copy is global and a
						// warning otherwise.
						if (nodes.Count > 1 && nodes[0] == tellerNode)
						{
							// Gevonden: controleer of minimaal 1 van de tellers globaal is.
							bool isErEenGlobaleTeller = false;
							foreach (XmlNode tellerDefNode in nodes)
							{
								bool andereTellerIsGlobaal = XmlHelper.GetBoolAttributeValue(tellerDefNode, attGlobal, false);
								isErEenGlobaleTeller = andereTellerIsGlobaal || isErEenGlobaleTeller;
							}
							if (isErEenGlobaleTeller)
							{
								string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " wordt in meer dan 1 sectie gebruikt en de scope is minimaal 1X globaal. Dit is niet toegestaan.";
								data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Error);
							}
							else
							{
								string meldtekst = "BasisID " + Lib.Kootjes(basisID) + " wordt in meer dan 1 sectie gebruikt. Dit kan conflicten opleveren. Advies: Gebruik verschillende ID's.";
								data.CreateError(tellerNode, attrib, meldtekst, basisID, enumSeverity.Warning);
							}
						}
					}
				}
			}

			return result;
		}


		/// <summary>
		///  Stem het attribuut SysteemTeller af met het attribuut Event. Attr.SysteemTeller is alleen zinvol/bruikbaar als event een specifieke waarde heeft.
		/// </summary>
		/// <param name="tellerNode"></param>
		/// <param name="attrib"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string CheckEvent(XmlElement tellerNode, MetaAtribNode attrib, CheckData data)
		{
			string result = string.Empty;
			if (tellerNode != null)
			{
				// Only the Event value SysteemTeller is checked, and it requires a non-empty
				// SysteemTeller attribute; other or empty Event values pass without a message.
				string evt = XmlHelper.GetStringAttribute(tellerNode, cAttEvent, string.Empty);
				if (!string.IsNullOrEmpty(evt))
				{
					// Bij de waarde 'SysteemTeller' mag het attribuut SysteemTeller niet leeg zijn.
					if (evt == cEventSysteemTeller)
					{
						string sysTellVal = XmlHelper.GetStringAttribute(tellerNode, cAttSysteemTeller, string.Empty);
						if (sysTellVal == string.Empty)
						{
							string meldtekst = "Het attribuut " + Lib.Kootjes(cAttSysteemTeller) + " mag niet leeg zijn, als het attribuut " + Lib.Kootjes(cAttEvent) + " gevuld is met " + Lib.Kootjes(cEventSysteemTeller);
							data.CreateError(tellerNode, attrib, meldtekst, evt, enumSeverity.Error);
						}
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Als een waarde gevuld is terwijl het attribuut Event niet 'SysteemTeller' is, dan een warning geven dat het attribuut niet gebruikt gaat worden.
		/// </summary>
		/// <param name="tellerNode"></param>
		/// <param name="attrib"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string CheckSysteemTeller(XmlElement tellerNode, MetaAtribNode attrib, CheckData data)
		{
			string result = string.Empty;
			if (tellerNode != null)
			{
				string sysTellVal = XmlHelper.GetStringAttribute(tellerNode, cAttSysteemTeller, string.Empty);
				if (!string.IsNullOrEmpty(sysTellVal))
				{
					string evt = XmlHelper.GetStringAttribute(tellerNode, cAttEvent, string.Empty);
					// Any non-empty SysteemTeller warns unless Event is exactly SysteemTeller,
					// including when Event is absent, because the empty string read then never
					// equals it.
					if (evt != cEventSysteemTeller)
					{
						string meldtekst = "Let op: geen waarde voor attribuut " + Lib.Kootjes(cAttSysteemTeller) + " verwacht omdat het attribuut " + Lib.Kootjes(cAttEvent) + " niet gevuld is met: " + Lib.Kootjes(cEventSysteemTeller) + ".";
						data.CreateError(tellerNode, attrib, meldtekst, sysTellVal, enumSeverity.Warning);
					}
				}
			}

			return result;
		}
		#endregion


		/// <summary>
		/// Applies this definition's DataPad and DataPadFormat to a concrete counter ID.
		/// </summary>
		public string GetDataPad(string tellerID)
		{
			var dataPad = IndexToDataPad(tellerID, DataPad, DataPadFormat);
			return dataPad;
		}

		/// <summary>
		/// Returns empty unless basisPad has exactly three '/'-separated parts (file/groep/code).
		/// If GetVolgnummer finds an index in tellerID, that number is appended to the part chosen
		/// by format; index 2 with IndexNaarGroep turns "scores/spel/punten" into
		/// "scores/spel2/punten". Without an index, or with Standaard, the path comes back
		/// unchanged.
		/// </summary>
		public static string IndexToDataPad(string tellerID, string basisPad, enumDataPadFormat format)
		{
			var result = string.Empty;

			if (!string.IsNullOrEmpty(basisPad))
			{
				// file / groep / code 
				var delen = basisPad.Split('/');
				if (delen.Length == 3)
				{
					result = basisPad;

					// De indices ('1' als laatste karakter in de TellerID, bijv. "SpelerScore1", "SpelerScore2") moet toegevoegd worden wanneer teller via groep Uitgesplitst wordt.
					var offset = TellerStatusBasis.GetVolgnummer(tellerID);
					if (offset > -1)
					{
						if (format == enumDataPadFormat.IndexNaarFile)
							delen[0] += offset;
						else
						if (format == enumDataPadFormat.IndexNaarGroep)
							delen[1] += offset;
						else
						if (format == enumDataPadFormat.IndexNaarCode)
							delen[2] += offset;
						result = string.Join("/", delen);
					}
				}
			}
			return result;
		}

		private string GetTellerID(int index)
		{
			return string.Empty;
		}

		private string GetTellerID(string groepNaam, int index)
		{
			return string.Empty;
		}

		private List<string> GetTellerIDs(int itemCount)
		{
			return new List<string>();
		}

		/// <summary>
		/// 1) Geef alle TellerID's voor deze SpelTeller.
		/// 2) Voor iedere groep wordt een eigen teller aangemaakt. Tellers worden niet gemixt.
		/// 3) Aanname: hier wordt geteld op het aantal groepen.
		/// Gebruikt voor Matches en CalcTellerID's.
		/// </summary>
		/// <returns></returns>
		public List<string> GetAllTellerIDs(int groepCount)
		{
			// Without HasVolgnummer the base parts are returned once and groepCount is ignored.
			// With it, indices 0 to groepCount-1 are appended to each base part, index outermost:
			// BasisID "Score", Toevoegingen rood and blauw, groepCount 2 give Score_rood_0,
			// Score_blauw_0, Score_rood_1, Score_blauw_1. A groepCount of 0 or less then yields an
			// empty list.
			var result = new List<string>();

			var basisParts = GetBasisParts();

			int maxIndex;
			if (!HasVolgnummer)
				result.AddRange(basisParts);
			else
			{
				maxIndex = groepCount - 1;
				for (int index = 0; index <= maxIndex; ++index)
				{
					foreach (var basisPart in basisParts)
					{
						var tellerID = basisPart + (index);
						result.Add(tellerID);
					}
				}
			}

			return result;
		}

		// Gebruikt voor validatie dat TellerID bij de SpelTeller-instantce "past".
		public bool Matches(string tellerID)
		{
			// The trailing number of tellerID sets the group count, so the generated list reaches
			// exactly that index; when GetVolgnummer returns -1 the count is 0, so an indexed
			// definition matches nothing and an unindexed one compares against its plain base
			// parts.
			var volgnummer = TellerStatusBasis.GetVolgnummer(tellerID);
			var groepCount = volgnummer + 1;
			var ids = GetAllTellerIDs(groepCount);
			var result = Lib.BevatString(ids, tellerID);

			return result;
		}

		/// <summary>
		/// Returns the base parts, appending the index only when it is not negative and
		/// HasVolgnummer holds; passing -1 therefore asks for the unindexed names.
		/// </summary>
		public string[] CalcTellerIDs(int index)
		{

			// 1) Vanwege hiddenTellers en toevoegingen.
			var result = GetBasisParts();

			// 2) Vanwege index, bij hiddenTellers wordt dan ook een index meegegeven. Toevoegingen wel als prefix.
			if (index > -1 && HasVolgnummer)
			{
				var tekstIndex = index.ToString();
				result = result.Select(x => x + tekstIndex).ToArray();
			}

			return result;
		}

		/// <summary>
		/// Decision order: no BasisID gives nothing; without HasVolgnummer the plain base parts
		/// come back whatever the group; otherwise indexed IDs are returned when groepNaam equals
		/// GroepNaam by Lib.IsGelijk, or when index lies below GroepMinAantal. Example:
		/// GroepMinAantal 3 accepts indices 0 to 2 for any group, and index 3 only for the
		/// counter's own group.
		/// </summary>
		public List<string> CalcTellerIDs(string groepNaam, int index)
		{
			var result = new List<string>();


			if (BasisID == string.Empty)
			{
			}
			else if (!HasVolgnummer)
			{
				result.AddRange(GetBasisParts());
			}
			else if (Lib.IsGelijk(GroepNaam, groepNaam))
			{
				result.AddRange(CalcTellerIDs(index));
			}
			else if (index <= GroepMinAantal - 1)
			{
				result.AddRange(CalcTellerIDs(index));
			}

			return result;
		}

		/// <summary>
		/// Builds one ID instead of the full set. A toevoeging absent from a non-empty Toevoegingen
		/// list gives an empty result, while a missing toevoeging just leaves out the "_code_"
		/// part. Here the minimum-count test comes before the group-name test. Example: BasisID
		/// "Vraag", Toevoegingen holding "aap", toevoeging "Aap", index 1 with GroepMinAantal 2 or
		/// a matching group gives "Vraag_aap_1"; a negative index drops the number.
		/// </summary>
		public string CalcTellerID(string toevoeging, string groepNaam, int index)
		{
			var result = string.Empty;

			var basisID = BasisID;
			var toevoegingPart = GetToevoegingPart(toevoeging); // code-specifieke tellerIDs => PlukAapTekstVraagIsGoed
			var indexPart = index < 0 ? string.Empty : index.ToString();

			if (string.IsNullOrEmpty(BasisID))
			{
			}
			else if (Toevoegingen.Count > 0 && !string.IsNullOrEmpty(toevoeging) && !Toevoegingen.Contains(toevoeging.ToLower()))
			{
			}
			else if (!HasVolgnummer)
			{
				result = basisID + toevoegingPart;
			}
			else if (index <= GroepMinAantal - 1)
			{
				result = basisID + toevoegingPart + indexPart;
			}
			else if (Lib.IsGelijk(GroepNaam, groepNaam))
			{
				result = basisID + toevoegingPart + indexPart;
			}

			return result;

		}



		/// <summary>
		/// Pass-through to TellerManager.GetVeldIndex.
		/// </summary>
		public static int GetVeldIndex(string indexedTellerID)
		{
			var result = TellerManager.GetVeldIndex(indexedTellerID);
			return result;
		}




		/// <summary>
		/// Hides the base class's int Event with the enum form; code holding a DefSpelTellerBase
		/// reference still sees the base value, which its constructor sets to 0.
		/// </summary>
		public new enumSpelTellerEvent Event { get; private set; }

		protected override void ReadSpelProperties(XmlNode node)
		{
			// The fallback passed here is SysteemTeller.
			Event = XmlHelper.GetEnumValue<enumSpelTellerEvent>(node, cAttEvent, enumSpelTellerEvent.SysteemTeller);
		}


		protected override IEnumerable<string> ReadToevoegingen(XmlNode node)
		{
			// Values of ItemGroepen become the Toevoegingen; an absent attribute gives an empty
			// array.
			return XmlHelper.GetStringArrayAttributeValue(node, cAttItemGroepen, new string[0]);
		}

		/// <summary>
		/// Splits ItemGroepen on '|', skips empty entries and checks each code against the Naam
		/// values of the enclosing section's groups. It stops at the first unknown code, so at most
		/// one error is reported; without a section the code list is empty and the first non-empty
		/// code fails. Always returns an empty string.
		/// </summary>
		public static string CheckItemGroepen(XmlElement element, MetaAtribNode attrib, CheckData data)
		{
			string result = string.Empty;

			if (element != null)
			{
				string itemGroepenValue = XmlHelper.GetStringAttribute(element, attItemGroepen, string.Empty);
				if (!string.IsNullOrEmpty(itemGroepenValue))
				{
					XmlElement sectieNode = XmlHelper.GetSectieNode(element);
					var groepCodes = GetGroepCodes(sectieNode);
					var ignoreLeeg = itemGroepenValue.Split('|').Where(x => !string.IsNullOrEmpty(x));
					foreach (var code in ignoreLeeg)
					{
						if (!Lib.BevatString(groepCodes, code))
						{
							string meldtekst = "Groep-code = " + Lib.Kootjes(code) + " bestaat niet.";
							data.CreateError(element, attrib, meldtekst, itemGroepenValue, enumSeverity.Error);
							break;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Collects distinct, non-empty Naam attributes of Groepen/Groep children of the section; a
		/// null section gives an empty list.
		/// </summary>
		private static List<string> GetGroepCodes(XmlNode sectie)
		{
			var result = new List<string>();
			if (sectie != null)
			{
				var groepNodes = sectie.SelectNodes("Groepen/Groep");
				foreach (XmlNode groepNode in groepNodes)
				{
					var code = XmlHelper.GetStringAttribute(groepNode, "Naam", string.Empty);
					if (!string.IsNullOrEmpty(code))
					{
						if (!Lib.BevatString(result, code))
						{
							result.Add(code);
						}
					}
				}
			}
			return result;
		}
	}
}
