/*
 * Reads one Item element of a group into a tile definition: image paths, normal and match text,
 * sound codes, index, sticking distance and score counters. Image paths are resolved inside
 * TegelDir. TegelDir is shared by all items through the static _tegelDir, which is passed by
 * reference to XmlHelper.GetRootDefinedDir. When the item has any text, the constructor creates
 * two text feeders for the element: index 0 for the normal text and index 1 for the match text.
 * Score codes and score values are read as pipe lists, and the value list is sized to the number
 * of codes. The static ItemNodes supplies the elements that this constructor reads.
 */
using System;
using System.Xml;

namespace Obraro
{
	/// <summary>
	/// Definitie van een item in de tegeldefinitie-xml
	/// </summary>
	public class DefItem : DefBase
	{
		/// <summary>
		/// Sticking distance as a fraction of the tile size, stored so PlakAfstand can scale it for
		/// any size.
		/// </summary>
		private double _relPlakAfstand;
		/// <summary>
		/// Both feeders stay null when the item has neither Tekst nor MatchTekst.
		/// </summary>
		public ObraroTextControlFeeder TekstFeeder;
		public ObraroTextControlFeeder MatchTekstFeeder;

		/// <summary>
		/// Static, so one directory value is shared by every item.
		/// </summary>
		private static string _tegelDir = string.Empty;
		// ReSharper disable InconsistentNaming

		[AttStd("", "Directory met tegels.", enumAttType.Dir, DefaultValue = "Tegels", RootDefinedDirAttributeName = "TegelDir")]
		public const string attTegelDir = "TegelDir";

		public const string DefaultTegeldSubDir = "Tegels";

		[RootDefinedDir("TegelDir")]
		public static string TegelDir 
		{ get { return XmlHelper.GetRootDefinedDir(ref _tegelDir, attTegelDir, DefaultTegeldSubDir); } }

		[Nd("ndGroep", "Definitie van een tegel.", enumKardinaliteit.EenOfMeer)]
		public const string ndItem = "Item";

		/// <summary>
		/// When present, this value replaces the position-based index passed to the constructor as
		/// volgNr.
		/// </summary>
		[AttStd("ndItem", "Elke tegel heeft een natuurlijke index: Is volgnummer binnen de groep. Met deze switch kun je de index in de groep vervangen door een vaste waarde. De index wordt gebruikt voor match/klik evaluaties.", enumAttType.Int, Verplicht = false, DefaultOms = "natuurlijke index binnen groep")]
		public const string attIndex = "Index";

		[AttStd("ndItem", "Met deze breedte kun je de plakafstand tot de volgende tegel instellen. Perc t.o.v. tegelsize. Default=100. Snelle bepaling: waarde = verhouding <afstandtussen randen : tegesize>", enumAttType.Int, Verplicht = false, DefaultValue = 100)]
		public const string attPercPlakAfstand = "PercPlakAfstand";

		[AttStd("ndItem", "Plaatje op de tegel.", enumAttType.BestandOfDir, RootDefinedDirAttributeName = "TegelDir", Verplicht = true)]
		public const string attPlaatje = "Plaatje";

		[AttStd("ndItem", "Plaatje die op de tegel verschijnt NA een match. Let op: combineer-door-plakken moet False zijn!", enumAttType.BestandOfDir, RootDefinedDirAttributeName = "TegelDir", Verplicht = false, DefaultValue = "")]
		public const string attMatchPlaatje = "MatchPlaatje";

		[AttStd("ndItem", "Tekst op de tegel.", enumAttType.TekstControlValue, DefaultValue = "")]
		public const string attTekst = "Tekst";

		[AttStd("ndItem", "Tekst die op de tegel verschijnt NA een match.", enumAttType.TekstControlValue, DefaultValue = "")]
		public const string attMatchTekst = "MatchTekst";

		[AttStd("ndItem", "Bij selectie van dit item tijdens de levelinitialisatie wordt (indien nog niet aanwezig) een teller met deze naam gecreeerd. Zie ook ScoreValue.", enumAttType.String, DefaultValue = "")]
		public const string attScoreCode = "ScoreCode";

		[AttStd("ndItem", "Wordt een combinatie gemaakt van dit item/tegel, dan wordt de teller <ScoreCode> met deze waarde opgehoogd.Zie ook ScoreCode.", enumAttType.String, DefaultValue = "")]
		public const string attScoreValue = "ScoreValue";

		[AttStd("ndItem", "Font van de tekst op de tegel. Optioneel: na pipe de font van de match-tekst.", enumAttType.FontName, DefaultValue = "Times New Roman")]
		public const string attFontFace = "FontFace";

		[AttStd("ndItem", "Kleur van de tekst op de tegel. Optioneel: na pipe de kleur van de match-tekst.", enumAttType.String, DefaultValue = "#FFFFFF")]
		public const string attFontKleur = "FontKleur"; 

		[AttStd("ndItem", "Vlag die aangeeft of de tekst eenregelig EN gecentreerd geplaatst moet worden. Optioneel: na de vlag voor de match-tekst.", enumAttType.PipeBool, DefaultValue = false)]
		public const string attIsSingleCenteredLine = "IsSingleLine";

		[AttStd("ndItem", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de tekst als geheel uitgelijnd moet worden.", enumAttType.String, DefaultValue = "C")]
		public const string attTotalAlignment = "TotalAlignment";

		[AttStd("ndItem", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de individuele regels uitgelijnd moeten worden.", enumAttType.String, DefaultValue = "L")]
		public const string attRegelAlignment = "RegelAlignment"; 

		[AttStd("ndItem", "Percenntage (t.o.v. de tegel hoogte) die aangeeft wat de maximale regelhoogte is. Indien nodig wordt deze geschaald om de tekst te laten passen. Optioneel: na pipe de regelhoogte van de match-tekst.", enumAttType.PipeDouble, DefaultValue = "10")]
		public const string attRelRegelHoogte = "RelRegelHoogte";

		[AttStd("ndItem", "Percentage (t.o.v. de tegel breedte) die aangeeft welk gedeelte van de tegel (in horizontale richting) maximaal gevuld wordt door de tekst. Optioneel: na pipe de tekstbreedte van de match-tekst.", enumAttType.PipeDouble, DefaultValue = "80")]
		public const string attRelTekstBreedte = "RelTekstBreedte";

		[AttStd("ndItem", "Percenntage (t.o.v. de tegel hoogte) die aangeeft welk gedeelte van de tegel (in verticale richting) maximaal gevuld wordt door de tekst. Optioneel: na pipe de teksthoogte van de match-tekst.", enumAttType.PipeDouble, DefaultValue = "80")]
		public const string attRelTekstHoogte = "RelTekstHoogte";

		[AttStd("ndItem", "Percentage (t.o.v. de tegel breedte) die aangeeft waar het midden (in horizontale richting) van de tekst op de tegel geplaatst moet worden. Optioneel: na pipe de centerX van de match-tekst.", enumAttType.PipeDouble, DefaultValue = "50")]
		public const string attRelTekstCenterX = "RelTekstCenterX";

		[AttStd("ndItem", "Percentage (t.o.v. de tegel hoogte) die aangeeft waar het midden (in verticale richting) van de tekst op de tegel geplaatst moet worden. Optioneel: na pipe de centerY van de match-tekst.", enumAttType.PipeDouble, DefaultValue = "50")]
		public const string attRelTekstCenterY = "RelTekstCenterY";

		[AttStd("ndItem", "Naam van bestand met contactgeluid.", enumAttType.GeluidCode, RootDefinedDirAttributeName = "GeluidDir")]
		public const string attContactGeluid = "ContactGeluidCode";

		[AttStd("ndItem", "Naam van bestand met succegeluid.", enumAttType.GeluidCode, RootDefinedDirAttributeName = "GeluidDir")]
		public const string attSuccesGeluidGeluid = "SuccesGeluidCode";

		// ReSharper restore InconsistentNaming
		public string Plaatje { get; private set; }
		public string MatchPlaatje { get; private set; }
		public string Tekst { get; private set; }
		public string MatchTekst { get; private set; }
		public string AanraakGeluidCode { get; private set; }
		public string SuccesGeluidCode { get; private set; }
		/// <summary>
		/// Index used for match and click evaluation: the Index attribute if given, else the volgNr
		/// argument.
		/// </summary>
		public int VolgNr { get; private set; }

		/// <summary>
		/// Parallel arrays: ScoreValues[i] belongs to ScoreCodes[i].
		/// </summary>
		public string[] ScoreCodes { get; private set; }
		public int[] ScoreValues { get; private set; }

		/// <summary>
		/// Reads every attribute of the item element; volgNr supplies the default index.
		/// </summary>
		public DefItem(XmlNode node, int volgNr, double tegelSize)
		{
			// The percentage becomes a fraction: PercPlakAfstand 150 gives 1.5, and the default
			// 100 gives 1.0.
			_relPlakAfstand = XmlHelper.GetDoubleAttributeValue(node, attPercPlakAfstand, 100) / 100;
			Plaatje = XmlHelper.GetPadInDir(node, attPlaatje, TegelDir);
			MatchPlaatje = XmlHelper.GetPadInDir(node, attMatchPlaatje, TegelDir);
			Tekst = XmlHelper.GetStringAttribute(node, attTekst, "");
			// Defaults to Tekst, so an item with only Tekst shows the same text after a match.
			MatchTekst = XmlHelper.GetStringAttribute(node, attMatchTekst, Tekst);

			AanraakGeluidCode = XmlHelper.GetStringAttribute(node, attContactGeluid, string.Empty);
			SuccesGeluidCode = XmlHelper.GetStringAttribute(node, attSuccesGeluidGeluid, string.Empty);
			
			VolgNr = XmlHelper.GetIntAttributeValue(node, attIndex, volgNr);

			// Feeders are only built when there is text; code using TekstFeeder or
			// MatchTekstFeeder must handle null.
			if (HasTekst)
			{
				TekstFeeder = new ObraroTextControlFeeder(Tekst, node, 0);
				MatchTekstFeeder = new ObraroTextControlFeeder(MatchTekst, node, 1);
			}

			string scoreCode = XmlHelper.GetStringAttribute(node, attScoreCode, string.Empty);
			// A pipe list such as "A|B" gives one score code per part.
			ScoreCodes = XmlHelper.GetPipeValues(-1, scoreCode, string.Empty);

			string scoreValue = XmlHelper.GetStringAttribute(node, attScoreValue, string.Empty);
			// ScoreCodes.Length is passed as the count, so the values line up with the codes; 1 is
			// the default value.
			ScoreValues = XmlHelper.GetPipeValues(ScoreCodes.Length, scoreValue, 1);
		}

		/// <summary>
		/// For example, a fraction of 1.5 with tile size 120 gives 180.
		/// </summary>
		public double PlakAfstand(double tegelSize)
		{
			return _relPlakAfstand * tegelSize;
		}

		/// <summary>
		/// True when either the normal text or the match text is non-empty.
		/// </summary>
		public bool HasTekst
		{
			get
			{
				return Tekst != String.Empty || MatchTekst != String.Empty;
			}
		}

		/// <summary>
		/// Splits a pipe value into a pair: element 0 for the normal text and element 1 for the
		/// match text. A single part fills both elements, so "12|8" as int gives [12, 8] and "12"
		/// gives [12, 12]. Bool, int and double parts are parsed through XmlHelper, with
		/// defaultValue as the fallback. For any other type both elements keep defaultValue.
		/// </summary>
		private T[] GetPipeValues<T>(string configValue, T defaultValue)
		{
			T[] retval = { defaultValue, defaultValue };
			string[] strArray = configValue.Split(new[] { '|' });

			// default is beiden gelijk
			string strW = String.Empty;
			string strNw = String.Empty;

			// String.Split always returns at least one element, so strW is set even for an empty
			// configValue.
			if (strArray.Length >= 1)
				strW = strArray[0];

			if (strArray.Length > 1)
				strNw = strArray[1];
			else
				strNw = strW;

			// Values pass through object and Convert.ChangeType because a generic T cannot be cast
			// directly to or from the concrete types.
			if (typeof(T) == typeof(string))
			{
				retval[0] = (T)(object)(strW).ToString();
				retval[1] = (T)(object)(strNw).ToString();
			}
			else if (typeof(T) == typeof(bool))
			{
				bool valueW = XmlHelper.GetBoolValue(strW, (bool)Convert.ChangeType(defaultValue, typeof(bool)));
				bool valueNw = XmlHelper.GetBoolValue(strNw, (bool)Convert.ChangeType(defaultValue, typeof(bool)));
				retval[0] = (T)Convert.ChangeType(valueW, typeof(T));
				retval[1] = (T)Convert.ChangeType(valueNw, typeof(T));
			}
			else if (typeof(T) == typeof(int))
			{
				int valueW = XmlHelper.GetIntValue(strW, (int)Convert.ChangeType(defaultValue, typeof(int)));
				int valueNw = XmlHelper.GetIntValue(strNw, (int)Convert.ChangeType(defaultValue, typeof(int)));
				retval[0] = (T)Convert.ChangeType(valueW, typeof(T));
				retval[1] = (T)Convert.ChangeType(valueNw, typeof(T));
			}
			else if (typeof(T) == typeof(double))
			{
				double valueW = XmlHelper.GetDoubleValue(strW, (double)Convert.ChangeType(defaultValue, typeof(double)));
				double valueNw = XmlHelper.GetDoubleValue(strNw, (double)Convert.ChangeType(defaultValue, typeof(double)));
				retval[0] = (T)Convert.ChangeType(valueW, typeof(T));
				retval[1] = (T)Convert.ChangeType(valueNw, typeof(T));
			}
			return retval;
		}

		/// <summary>
		/// The relative XPath "Item" selects only direct Item children of the group node; the list
		/// is empty when there are none.
		/// </summary>
		public static XmlNodeList ItemNodes(XmlNode groepNode)
		{
			return groepNode.SelectNodes(ndItem);
		}

		/// <summary>
		/// Trims and upper-cases the code first, so " l " maps to Left. Any code other than L, R or
		/// C keeps defaultValue. value must not be null because ToUpper is called on it.
		/// </summary>
		private enumAlign AlignmentFromCode(string value, enumAlign defaultValue)
		{
			enumAlign retval = defaultValue;
			string strAlign = value.ToUpper().Trim();
			if (strAlign == "L") retval = enumAlign.Left;
			if (strAlign == "R") retval = enumAlign.Right;
			if (strAlign == "C") retval = enumAlign.Center;
			return retval;
		}
	}
}
