/*
 * Describes one SpelBellen animation read from an XML element, together with the AttStd and Nd
 * metadata for that element's attributes and its two check functions. CreateItem builds an
 * instance by running SetDefaults, ReadAlgemeneProperties and ReadSpelProperties in that order.
 * ReadAlgemeneProperties reads ID, layer, folder, centre and BelPars, and records which sizes the
 * node sets itself. The ReplaceDefault methods then rescale only the values the node left unset.
 * GetCenter maps a control point to the canvas, and EvalProcessFilter matches item keys against
 * the parsed trigger filter. Static helpers find SpelBellen elements by ID, first in a Sectie and
 * then in its parent.
 */
namespace Obraro
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	using System.Xml;

	using X = System.Xml;

	/// <summary>
	/// The constructor is private, so every instance is built by CreateItem and has passed through
	/// the three reading steps in order.
	/// </summary>
	public class DefSpelBellen : DefSpelBellenBase
	{
		/// <summary>
		/// The AttStd declarations below use this key to attach their attribute to the SpelBellen
		/// node. It differs from ndSpelBellen, the element name that the XPath lookups use.
		/// </summary>
		public const string nkSpelBellen = "ndSpelBellen";

		/// <summary>
		/// This is the first option of the Event attribute. SpelBelItem uses the enum member of the
		/// same name as its fallback when it converts Event.
		/// </summary>
		public const string cEventGeen = "Geen";

//~~~~~~~~ node ~~~~~~~~

		[Nd("ndSectie", "Definitie van een spelbel.", enumKardinaliteit.Onbepaald)]
		[Nd("ndRoot", "Definitie van een spel(specifieke)bel.", enumKardinaliteit.Onbepaald)]
		public const string ndSpelBellen = "SpelBellen";

//~~~~~~~~ attributes ~~~~~~~~

		[AttStd(nkSpelBellen, "Bellen identifier.", enumAttType.String, Verplicht = true, ControleFuncs = "CheckSpelBellenID")]
		public const string attSpelBellenID = "ID";

		/// <summary>
		/// ReadAlgemeneProperties stores this as raw text in _triggerFilterString, and
		/// ReadSpelProperties later parses it into TriggerFilter. Its ActionStringNaam equals
		/// cTriggerFilterActionStringNaam.
		/// </summary>
		[AttStd(nkSpelBellen, "Filter waarmee de trigger beperkt wordt tot een of een paar items.", enumAttType.ActionString, ActionStringNaam = "SpelBellenTriggerFilter")]
		public const string attTriggerFilter = "TriggerFilter";

		/// <summary>
		/// This is read through XmlHelper.GetPadInDir. SpelBelItem.Create builds nothing for a
		/// definition whose BelDir is still empty.
		/// </summary>
		[AttStd(nkSpelBellen, "Directorie met de belplaatjes", enumAttType.BelDir, Verplicht = true, DirIsResources = true)]
		public const string attBelDir = "BelDir";

		/// <summary>
		/// Sets how CenterX and CenterY are used. True means an offset added to the source point
		/// and scaled as a size; false means a fixed canvas point scaled as x and y.
		/// </summary>
		[AttStd(nkSpelBellen, "Vlag die aangeeft of de positie relatief is t.o.v. het default bel-punt.", enumAttType.Bool, DefaultValue = true)]
		public const string attPosIsRelative = "PosIsRelative";

		/// <summary>
		/// When CenterX or CenterY is absent the field keeps NaN, and GetCenter falls back to the
		/// transformed source point.
		/// </summary>
		[AttStd(nkSpelBellen, "x-coordinaat v/d locatie.", enumAttType.Double, DefaultOms = "midden van broncontrol")]
		public const string attCenterX = "CenterX";

		[AttStd(nkSpelBellen, "y-coordinaat v/d locatie.", enumAttType.Double, DefaultOms = "midden van broncontrol")]
		public const string attCenterY = "CenterY";

		/// <summary>
		/// The default of -1 matches the constructor. SpelBelItem.Clone(layers) uses this value to
		/// pick a canvas from a list of layers.
		/// </summary>
		[AttStd(nkSpelBellen, "LaagIndex.", enumAttType.LaagIndex, DefaultValue = -1)]
		public const string attLaagIndex = "LaagIndex";

		/// <summary>
		/// From here on the names are static fields. Of them only attStraal, attBelBreedte, attDuur
		/// and attAantalBellen are read directly in this class, to detect explicit configuration.
		/// </summary>
		[AttStd(nkSpelBellen, "Schaalfactor. 100 is de neutrale default.", enumAttType.Double, DefaultValue = 100)]
		public static string attSchaalSize = "SchaalSize";

		[AttStd(nkSpelBellen, "Door deze vlag op false te zetten wordt de belanimatie niet langer geschaald naar het plaatsgevende component. Let op: NIET overal wordt de belanimatie geschaald naar het plaatsgevende component.", enumAttType.Bool, DefaultValue = true)]
		public static string attSchaalIsComponentBased = "SchaalIsComponentBased";

		/// <summary>
		/// Setting this attribute on the node sets IsConfigAantalBellen, which stops
		/// ReplaceDefaultAantalBellen from overwriting the count.
		/// </summary>
		[AttStd(nkSpelBellen, "Aantal plaatjes dat geanimeerd wordt.", enumAttType.Int, DefaultValue = 150)]
		public static string attAantalBellen = "AantalBellen";

		[AttStd(nkSpelBellen, "Als deze GROTER is aan 'AantalBellen' dan is het aantal bellen een random getal tussen 'AantalBellen' en 'MaxAantalBellen'.", enumAttType.Int, DefaultOms = "gelijk aan aantal bellen.")]
		public static string attMaxAantalBellen = "MaxAantalBellen";



		[AttStd(nkSpelBellen, "Vlag die aangeeft of de plaatjes willekeurig gekozen worden.", enumAttType.Bool, DefaultValue = false)]
		public static string attRandomPlaatjes = "RandomPlaatjes";

		[AttStd(nkSpelBellen, "Richting waarin de bellen gestuurd worden. (zie ook Spreiding en VariatieSpreiding)", enumAttType.Double, DefaultValue = 0)]
		public static string attRichting = "Richting";

		[AttStd(nkSpelBellen, "Totale spreiding op de richting. Definieert een constant interval tussen de individuele richtingen. (zie ook Spreiding en variatieSpreiding)", enumAttType.Double, DefaultValue = 10)]
		public static string attSpreiding = "Spreiding";

		[AttStd(nkSpelBellen, "Variatie op de spreiding. (zie ook Richting en VariatieSpreiding)", enumAttType.Double, DefaultValue = 10)]
		public static string attVariatieSpreiding = "VariatieSpreiding";

		[AttStd(nkSpelBellen, "Als deze waarde true is, dan wordt de richting bepaald door het control die de plaats bepaalt. (let op: NIET in alle applicaties geimplementeerd).", enumAttType.Bool, DefaultValue = 0)]
		public static string attRichtingIsRelatief = "RichtingIsRelatief";

		[AttStd(nkSpelBellen, "Afstand die de individuele plaatjes bij start afgelegd hebben. (wordt gecorrigeerd door de scalehelper).", enumAttType.Size, DefaultValue = 0)]
		public static string attStartStraal = "StartStraal";

		[AttStd(nkSpelBellen, "Afstand die de individuele plaatjes afleggen (wordt gecorrigeerd door de scalehelper).", enumAttType.Size, DefaultValue = 300)]
		public static string attStraal = "Straal";

		[AttStd(nkSpelBellen, "Random variatie die toegevoegd wordt aan de straal.", enumAttType.Size, DefaultValue = 50)]
		public static string attVariatieStraal = "VariatieStraal";

		/// <summary>
		/// CheckSpelBelDuur reports only negative values. ReplaceDefaultDuur scales all timing
		/// values by the ratio of a new duration to this one.
		/// </summary>
		[AttStd(nkSpelBellen, "Duur van de animatie in seconden. (exclusief starttijd)", enumAttType.Double, DefaultValue = 0, ControleFuncs = "CheckSpelBelDuur")]
		public static string attDuur = "Duur";

		[AttStd(nkSpelBellen, "Variatie op de duur van de animatie in seconden.", enumAttType.Double, DefaultValue = 0)]
		public static string attVariatieDuur = "VariatieDuur";

		[AttStd(nkSpelBellen, "Wachttijd in seconden voor de animatie van een INDIVIDUEEL plaatje start.", enumAttType.Double, DefaultValue = 0.3)]
		public static string attStartTijd = "StartTijd";

		[AttStd(nkSpelBellen, "Variatie in de wachttijd. (Let op: de variatie mag maximaal 2X de starttijd zijn. Verder: StartTijdIsRandom moet true zijn.)", enumAttType.Double, DefaultValue = 0.3)]
		public static string attVariatieStartTijd = "VariatieStartTijd";

		[AttStd(nkSpelBellen, "Op basis van deze vlag wordt gekozen tussen exclusief(!) gebruik van VariatieStartTijd (true) en de StartTijdDelta (false).", enumAttType.Bool, DefaultValue = true)]
		public static string attStartTijdIsRandom = "StartTijdIsRandom";

		[AttStd(nkSpelBellen, "Verschil in starttijd tussen twee direct op elkaar volgende individuele plaatje-animaties. (Let op: StartTijdIsRandom moet false zijn!)", enumAttType.Double, DefaultValue = 0.15)]
		public static string attStartTijdDelta = "StartTijdDelta";

		[AttStd(nkSpelBellen, "Ratio tussen de hoogte en de breedte. Deze is van belang voor niet vierkante plaatjes.", enumAttType.Double, DefaultValue = 1)]
		public static string attBreedteHoogteRatio = "BreedteHoogteRatio";

		[AttStd(nkSpelBellen, "Breedte van de plaatjes bij de start van de animatie. (Let op StartBelBreedte=0 is niet toegestaan.)", enumAttType.Size, DefaultValue = 0)]
		public static string attStartBelBreedte = "StartBelBreedte";

		[AttStd(nkSpelBellen, "Breedte van de plaatjes bij het eind van de animatie. (Zie ook StartBelBreedte.)", enumAttType.Size, DefaultValue = 70)]
		public static string attBelBreedte = "BelBreedte";

		[AttStd(nkSpelBellen, "Variatie op de BelBreedte. (Zie ook BelBreedte.)", enumAttType.Size, DefaultValue = 0)]
		public static string attVariatieGrootte = "VariatieGrootte";

		[AttStd(nkSpelBellen, "Toename van de eindgrootte per volgende plaatje.", enumAttType.Size, DefaultValue = 0)]
		public static string attBelBreedteDelta = "BelBreedteDelta";

		[AttStd(nkSpelBellen, "Omwentelingshoek van een plaatje tijdens de (totale) animatie/verplaatsing.", enumAttType.Double, DefaultValue = 720)]
		public static string attRotatieHoek = "RotatieHoek";

		[AttStd(nkSpelBellen, "Variatie op de rotatiehoek. ", enumAttType.Double, DefaultValue = 2880)]
		public static string attVariatieRotatieHoek = "VariatieRotatieHoek";

		[AttStd(nkSpelBellen, "Als deze vlag true is, dan is de orientatie van de bellen bij vertrek gelijk aan de richting. Default false.", enumAttType.Bool, DefaultValue = false)]
		public static string attOrientatieIsRelatief = "OrientatieIsRelatief";

		[AttStd(nkSpelBellen, "Als deze hoek kleiner is dan 360 dan wordt een rotatie omgezet / begrenst tot een wiggle.", enumAttType.Double, DefaultValue = 360)]
		public static string attRotatieToWiggleHoek = "RotatieToWiggleHoek";
		
		/// <summary>
		/// Unlike the names above, this field has no AttStd declaration and so no metadata entry.
		/// </summary>
		public static string attGrootteIsRandom = "GrootteIsRandom";

		public const string cTriggerFilterActionStringNaam = "SpelBellenTriggerFilter";

//~~~~~~~~ identifying properties ~~~~~~~~

		public const string cTriggerEvent = "Event";
		
		/// <summary>
		/// ReadSpelProperties reads this attribute under the same name and uses Match when it is
		/// absent.
		/// </summary>
		[AttStd(nkSpelBellen, "Gebeurtenis waarvoor de bellen gegenereerd worden.", enumAttType.String, Opties = new string[] { cEventGeen, "Match" }, OptiesUitleg = new string[] {
			  "Er is geen event dat deze animatie triggert.", 
			  "Twee tegels worden aan elkaar geklikt.",
			})]
		public const string attEvent = cTriggerEvent;	
//~~~~~~~~ members ~~~~~~~~

		private string _triggerFilterString;

		/// <summary>
		/// Read from the ID attribute. The static lookup helpers compare that same attribute
		/// through Lib.IsGelijk, not this property.
		/// </summary>
		public string SpelBelID { get; private set; }

		public int LaagIndex { get; private set; }

		public bool PosIsRelative { get; private set; }

		public bool OrientatieIsRelatief { get; private set; }

		public string BelDir { get; private set; }

		/// <summary>
		/// The constructor creates this empty and ReadAlgemeneProperties fills it from the node and
		/// from the parameter file in BelDir. The ReplaceDefault methods rescale it, and
		/// SpelBelItem.Create hands it to Bellen.CreateFrom.
		/// </summary>
		public BelPars BelParameters { get; private set; }

		/// <summary>
		/// Each IsConfig flag is true only when the node itself carries the matching attribute.
		/// While a flag is set, the ReplaceDefault method of that kind changes nothing.
		/// </summary>
		public bool IsConfigBelSize { get; private set; }

		public bool IsConfigStraal { get; private set; }

		public bool IsConfigAantalBellen { get; private set; }

		public bool IsConfigDuur { get; private set; }

		/// <summary>
		/// NaN marks an absent coordinate. GetCenter ignores both fields when either one is NaN.
		/// </summary>
		private double _centerX = double.NaN;

		private double _centerY = double.NaN;


//~~~~~~~~ construction ~~~~~~~~

		private DefSpelBellen()
		{
			// These values serve as fallbacks, because each read in ReadAlgemeneProperties passes
			// the current field value as its default.
			SpelBelID = string.Empty;
			_triggerFilterString = string.Empty;
			LaagIndex = -1;
			BelDir = string.Empty;
			PosIsRelative = true;
			_centerX = double.NaN;
			_centerY = double.NaN;
			BelParameters = new BelPars();
			OrientatieIsRelatief = false;
		}



		/// <summary>
		/// Each read passes the current value as its fallback, so values set earlier survive when
		/// the attribute is absent. The trigger filter text read here is parsed later by
		/// ReadSpelProperties.
		/// </summary>
		public void ReadAlgemeneProperties(X.XmlNode node)
		{
			this.SpelBelID = XmlHelper.GetStringAttribute(node, attSpelBellenID, SpelBelID);
			this._triggerFilterString = XmlHelper.GetStringAttribute(node, attTriggerFilter, _triggerFilterString);
			this.LaagIndex = XmlHelper.GetIntAttributeValue(node, attLaagIndex, LaagIndex);
			this.BelDir = XmlHelper.GetPadInDir(node, attBelDir, BelDir);
			this.PosIsRelative = XmlHelper.GetBoolAttributeValue(node, attPosIsRelative, PosIsRelative);
			this._centerX = XmlHelper.GetDoubleAttributeValue(node, attCenterX, _centerX);
			this._centerY = XmlHelper.GetDoubleAttributeValue(node, attCenterY, _centerY);

			// Offsets are corrected as sizes and fixed points as x and y coordinates, matching how
			// GetCenter uses them afterwards.
			if (PosIsRelative)
			{
				this._centerX = ScaleHelper.CorrectSize(_centerX);
				this._centerY = ScaleHelper.CorrectSize(_centerY);
			}
			else
			{
				this._centerX = ScaleHelper.CorrectX(_centerX);
				this._centerY = ScaleHelper.CorrectY(_centerY);
			}

			// The node is read first and then the default parameter file for BelDir. The order of
			// these two ReadValues calls decides which source is applied last.
			this.BelParameters.ReadValues(node);
			string parFile = Bellen.GetDefaultPadParBestand(this.BelDir);
			this.BelParameters.ReadValues(parFile);

			// configuratie van de bellen.
			this.IsConfigBelSize = !Double.IsNaN(XmlHelper.GetDoubleAttributeValue(node, attBelBreedte, double.NaN));
			// The first three probes use NaN as the fallback and the count uses int.MinValue. A
			// flag is true only when the read returns something other than that marker, meaning
			// the attribute is present.
			this.IsConfigStraal = !Double.IsNaN(XmlHelper.GetDoubleAttributeValue(node, attStraal, double.NaN));
			this.IsConfigDuur = !Double.IsNaN(XmlHelper.GetDoubleAttributeValue(node, attDuur, double.NaN));
			this.IsConfigAantalBellen = (int.MinValue != XmlHelper.GetIntAttributeValue(node, attAantalBellen, int.MinValue));
		}

		/// <summary>
		/// Example: BelBreedte 70 with value 140 gives factor 2, so StartBelBreedte 10 becomes 20
		/// and BelBreedteDelta 5 becomes 10.
		/// </summary>
		public void ReplaceDefaultBelSize(double value)
		{
			if (!IsConfigBelSize)
			{
				var factor = value / BelParameters.BelBreedte;		// schalen t.o.v. de default.

				// hiermee wordt het absolute verschil tussen positie van de bel aan het begin en aan het eind behouden.
				BelParameters.BelBreedte *= factor;
				BelParameters.BelBreedteDelta *= factor;
				BelParameters.StartBelBreedte *= factor;
			}
		}

		/// <summary>
		/// Example: Straal 300 with value 150 gives factor 0.5. StartStraal and VariatieStraal are
		/// halved as well (VariatieStraal 50 becomes 25), and Straal ends up exactly at value.
		/// </summary>
		public void ReplaceDefaultStraal(double value)
		{
			if (!IsConfigStraal)
			{
				var factor = value / BelParameters.Straal;		// schalen t.o.v. de default.

				// hiermee wordt het absolute verschil tussen positie van de bel aan het begin en aan het eind behouden.
				BelParameters.StartStraal *= factor;
				BelParameters.Straal *= factor;
				BelParameters.VariatieStraal *= factor;
			}
		}

		/// <summary>
		/// Unlike the size, radius and duration replacements, the count is assigned directly and no
		/// other value is scaled.
		/// </summary>
		public void ReplaceDefaultAantalBellen(int value)
		{
			if (!IsConfigAantalBellen)
			{
				BelParameters.AantalBellen = value;
			}
		}

		/// <summary>
		/// All five timing values share one factor, so the relative timing is kept. For example,
		/// Duur 2 with value 1 gives factor 0.5 and turns StartTijd 0.3 into 0.15.
		/// </summary>
		public void ReplaceDefaultDuur(double value)
		{
			if (!IsConfigDuur)
			{
				var factor = value / BelParameters.Duur;				// schalen t.o.v. de default.
				BelParameters.Duur *= factor;
				BelParameters.VariatieDuur *= factor;
				BelParameters.StartTijd *= factor;
				BelParameters.StartTijdDelta *= factor;
				BelParameters.VariatieStartTijd *= factor;
			}
		}

		/// <summary>
		/// pos is in the control's coordinates and trans maps it to the canvas. With PosIsRelative
		/// and centre (10, -5), pos (50, 50) becomes (60, 45) before the transform. With
		/// PosIsRelative false, the stored point is returned without any transform.
		/// </summary>
		public Point GetCenter(Point pos, GeneralTransform trans)
		{
			var target = pos;
			if (Double.IsNaN(_centerX) || Double.IsNaN(_centerY))
			{	// geen actuele waardes: de pos wordt dan de absolute positie op het canvas.
				target = trans.Transform(pos);
			}
			else if (PosIsRelative)
			{	// verander de absolute positie met een vector.
				var v = new Vector(_centerX, _centerY);
				var newPos = Point.Add(pos, v);
				target = trans.Transform(newPos);
			}
			else
			{	// positie is constant.
				target = new Point(_centerX, _centerY);
			}
			return target;
		}


		/// <summary>
		/// The section's items come before those of its parent node. No deduplication by ID is done
		/// between the two groups.
		/// </summary>
		public static List<DefSpelBellen> CreateList(XmlNode sectieNode)
		{
			var rootNode = XmlHelper.GetParentNode(sectieNode);
			var secties = CreateItems(sectieNode);
			var roots = CreateItems(rootNode);

			var result = new List<DefSpelBellen>();
			result.AddRange(secties);
			result.AddRange(roots);

			return result;
		}

		/// <summary>
		/// A Sectie node is searched first and then its parent, so a section definition shadows a
		/// root definition with the same ID. Any other node is searched on its own. The result is
		/// null when the node is null or nothing matches.
		/// </summary>
		public static XmlNode GetSpelBelNode(XmlNode rootOfSectieNode, string belID)
		{
			XmlNode node = null;
			if (rootOfSectieNode != null)
			{

				if (Lib.IsGelijk(rootOfSectieNode.LocalName, "Sectie"))
				{
					// Er wordt eerst gekeken bij de sectienode
					node = GetChildWithSpelBelCode(rootOfSectieNode, belID);
					if (node == null)
					{
						// dan bij de rootnode
						var rootNode = rootOfSectieNode.ParentNode;
						if (rootNode != null)
						{
							node = GetChildWithSpelBelCode(rootNode, belID);
						}
					}
				}
				else
				{
					node = GetChildWithSpelBelCode(rootOfSectieNode, belID);
				}
			}
			return node;
		}

		/// <summary>
		/// Counts matching SpelBellen children of the document root, plus those of each Sectie
		/// directly under that root.
		/// </summary>
		public static int CountSpelBelNodes(XmlNode configNode, string spelBelCode)
		{
			int retVal = 0;
			var root = XmlHelper.GetRootNode(configNode);
			retVal += CountChildsWithSpelBelCode(root, spelBelCode);
			var sectieNodes = root.SelectNodes("Sectie");
			foreach (XmlNode sectieNode in sectieNodes)
			{
				retVal += CountChildsWithSpelBelCode(sectieNode, spelBelCode);
			}

			return retVal;
		}

		/// <summary>
		/// Searches only the direct SpelBellen children and skips those without an ID attribute.
		/// The first match is returned and later duplicates are ignored.
		/// </summary>
		private static XmlElement GetChildWithSpelBelCode(XmlNode parent, string spelBelCode)
		{
			XmlElement retVal = null;
			if (parent != null)
			{
				var nodenList = parent.SelectNodes(ndSpelBellen);
				foreach (var node in nodenList)
				{
					XmlElement el = node as XmlElement;
					if (el.HasAttribute(attSpelBellenID))
					{
						string id = el.GetAttribute(attSpelBellenID);
						if (Lib.IsGelijk(id, spelBelCode))
						{
							retVal = el;
							break;
						}
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Uses the same scan as GetChildWithSpelBelCode but counts every match instead of stopping
		/// at the first.
		/// </summary>
		private static int CountChildsWithSpelBelCode(XmlNode parent, string spelBelCode)
		{
			int retVal = 0;
			if (parent != null)
			{
				var nodenList = parent.SelectNodes(ndSpelBellen);
				foreach (var node in nodenList)
				{
					XmlElement el = node as XmlElement;
					if (el.HasAttribute(attSpelBellenID))
					{
						string id = el.GetAttribute(attSpelBellenID);
						if (Lib.IsGelijk(id, spelBelCode))
						{
							retVal++;
						}
					}
				}
			}
			return retVal;
		}

		public static List<DefSpelBellen> CreateBellen(XmlNode node, string attributeNameIdString)
		{
			return DoCreateBellen(node, attributeNameIdString);
		}

		/// <summary>
		/// Works only when node has a Sectie ancestor; otherwise the result is empty. Example: an
		/// attribute value "a|b" looks up a and then b. IDs with no matching node are skipped, and
		/// an ID listed twice yields its definition twice.
		/// </summary>
		private static List<DefSpelBellen> DoCreateBellen(XmlNode node, string attributeNameIdString)
		{
			var retVal = new List<DefSpelBellen>();
			var secNode = GetSectieNode(node);
			if (secNode != null)
			{
				var idL = GetIdLijst(node, attributeNameIdString);
				foreach (var id in idL)
				{
					var belNode = GetSpelBelNode(secNode, id);
					if (belNode != null)
					{
						var bel = CreateItem(belNode);
						retVal.Add(bel);
					}
				}
			}

			return retVal;
		}

		private static List<DefSpelBellen> CreateItems(XmlNode parentNode)
		{
			var result = new List<DefSpelBellen>();
			var nodes = XmlHelper.GetChildNodes(parentNode, ndSpelBellen);

			foreach (var node in nodes)
			{
				if (node != null)
				{
					var item = CreateItem(node);
					result.Add(item);
				}
			}
			return result;
		}

		/// <summary>
		/// ReadSpelProperties must run after ReadAlgemeneProperties, because it parses the trigger
		/// filter text that ReadAlgemeneProperties reads.
		/// </summary>
		public static DefSpelBellen CreateItem(XmlNode node)
		{
			var result = new DefSpelBellen();
			result.SetDefaults();
			result.ReadAlgemeneProperties(node);
			result.ReadSpelProperties(node);
			return result;
		}

		/// <summary>
		/// The ancestor axis lets node sit at any depth below the Sectie. The result is null for a
		/// null node or when there is no Sectie ancestor.
		/// </summary>
		private static XmlNode GetSectieNode(XmlNode node)
		{
			XmlNode retVal = null;
			if (node != null)
			{
				retVal = node.SelectSingleNode("ancestor::Sectie");
			}
			return retVal;
		}

		/// <summary>
		/// When the read returns the empty fallback, Split yields one empty ID, not an empty array.
		/// </summary>
		private static string[] GetIdLijst(XmlNode node, string attributeNameIdString)
		{
			var value = XmlHelper.GetStringAttribute(node, attributeNameIdString, string.Empty);
			return value.Split('|');
		}


//~~~~~~~~ controle ~~~~~~~~

		public static string CheckSpelBellenID(XmlElement spelBelNode, MetaAtribNode attrib, CheckData data)
		{
			// Problems are reported through data.CreateError. The returned string is always empty.
			string retVal = string.Empty;

			if (spelBelNode != null)
			{	// Er wordt gecheckt, of de spelbelcode uniek is.
				var spelBelCode = XmlHelper.GetStringAttribute(spelBelNode, attSpelBellenID, "");
				if (!string.IsNullOrEmpty(spelBelCode))
				{
					var sectieNode = XmlHelper.GetSectieNode(spelBelNode);
					bool isRoot = sectieNode == null;
					// The ../ step selects every SpelBellen sibling with this ID, including
					// spelBelNode itself.
					var strXpath = string.Format(@"../SpelBellen[@ID='{0}']", spelBelCode);
					var nodenList = spelBelNode.SelectNodes(strXpath);
					// Only the first node of a duplicate group raises the error, so a group
					// produces one sibling error rather than one per member.
					if (nodenList.Count > 1 && nodenList[0] == spelBelNode)
					{
						string melding = "NIET uniek: node heeft een sibbling met zelfde ID.";
						data.CreateError(spelBelNode, attrib, melding, spelBelCode, enumSeverity.Error);
					}

					if (!isRoot)
					{	// Bij een spelbel node binnen een sectie, wordt gechecked of deze ook uniek is op rootniveau.
						// The root-level check looks only at the direct SpelBellen children of the
						// document root.
						var rootNode = XmlHelper.GetRootNode(spelBelNode);
						var strRootXpath = string.Format(@"SpelBellen[@ID='{0}']", spelBelCode);
						var nodenListRoot = rootNode.SelectNodes(strRootXpath);
						if (nodenListRoot.Count > 0)
						{
							string melding = "NIET uniek: Op root-niveau is er een spelbel-node met zelfde ID.";
							data.CreateError(spelBelNode, attrib, melding, spelBelCode, enumSeverity.Error);
						}
					}
				}
			}

			return retVal;
		}

		public static string CheckSpelBelDuur(XmlElement spelBelNode, MetaAtribNode attrib, CheckData data)
		{
			string retVal = string.Empty;

			if (spelBelNode != null)
			{	// Er wordt gecheckt op geldige waarde duur.
				// A missing Duur reads as 1, so only an explicit negative value is reported; zero
				// passes.
				var dur = XmlHelper.GetDoubleAttributeValue(spelBelNode, attDuur, 1);

				if (dur < 0)
				{
					string melding = "Een negatieve animatie duur is niet toegestaan.";
					data.CreateError(spelBelNode, attrib, melding, dur.ToString(), enumSeverity.Error);
				}
			}

			return retVal;
		}

		/// <summary>
		/// ReadSpelProperties parses this from the TriggerFilter text, using
		/// enumSpelBellenTriggerFilter as its enum type.
		/// </summary>
		public ActionString TriggerFilter { get; private set; }

		/// <summary>
		/// Enum names are walked from the second one on, and name i is checked against position i-1
		/// of both key arrays. For example, with three names, names 1 and 2 are compared with keys
		/// 0 and 1. Every category present in the filter must match unless its required key is
		/// empty. Without an enum type the result is false.
		/// </summary>
		public bool EvalProcessFilter(string[] itemIndices, string[] vereisteItemIndices)
		{
			bool ok = false;
			var item = TriggerFilter;
			var enumType = item.EnumType;
			if (enumType != null && enumType.IsEnum)
			{
				var names = Enum.GetNames(enumType);
				ok = true;
				int index = 0, oldIndex = 0;
				while (index < names.Count() - 1)
				{
					index += 1;
					oldIndex = index - 1;
					var name = names[index];
					if (item.ItemBestaat(name))
					{
						// A position missing from either array reads as an empty string through
						// the fallback.
						var itemIndex = Lib.GetItemFromIndex(itemIndices, oldIndex, string.Empty);
						var vereisteItemIndex = Lib.GetItemFromIndex(vereisteItemIndices, oldIndex, string.Empty);

						if (!string.IsNullOrEmpty(vereisteItemIndex))
						{ // als deze vereisteItemIndex empty is, dan is die categorie overal ok.
							ok = ok && (itemIndex == vereisteItemIndex);
						}
					}
				}
			}
			else
			{
				ok = false;
			}

			return ok;
		}

		public static string GetSpelBelID(XmlNode node)
		{
			return XmlHelper.GetStringAttribute(node, attSpelBellenID, string.Empty);
		}

		/// <summary>
		/// This has the same name as the int Event of DefSpelBellenBase. Code holding a
		/// DefSpelBellen reference sees this enum value.
		/// </summary>
		public enumSpelBellenEvent Event { get; private set; }

		/// <summary>
		/// Runs after ReadAlgemeneProperties in CreateItem. When the attribute is absent, Event
		/// defaults to Match, not Geen.
		/// </summary>
		protected override void ReadSpelProperties(XmlNode node)
		{
			this.Event = XmlHelper.GetEnumValue<enumSpelBellenEvent>(node, cTriggerEvent, enumSpelBellenEvent.Match);
			this.TriggerFilter = ActionString.Create<enumSpelBellenTriggerFilter>(this._triggerFilterString);
		}

		/// <summary>
		/// A negative pair ID gives an empty key, which EvalProcessFilter treats as "no
		/// requirement".
		/// </summary>
		/// <summary>
		/// Kwis filters its bells by player and item group (its SpelBellenTriggerFilter speler,
		/// itemgroep); a negative player index gives an empty key.
		/// </summary>
		public static string[] ItemKeys(int spelerIndex, string itemGroep)
		{
			// Example: spelerIndex 2 with itemGroep "A" gives ["2", "A"], and -1 gives ["", "A"].
			// Used as required keys in EvalProcessFilter, the second form accepts any player.
			string spelerKey = spelerIndex < 0 ? string.Empty : spelerIndex.ToString();
			return new string[] { spelerKey, itemGroep };
		}

		public static string[] ItemKeys(int paarID)
		{
			// Example: paarID 7 gives ["7"], a single key compared with the first category the
			// filter checks.
			string pIndex = paarID < 0 ? string.Empty : paarID.ToString();
			return new string[] { pIndex };
		}
	}
}
