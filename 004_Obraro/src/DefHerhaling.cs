/*
 * Reads one repetition element of the tile-definition XML into read-only settings: how tiles
 * combine, tile size and click radius, number of pairs, start orientation window, match evaluation
 * flags and match animation codes. The constructor does all parsing in one pass through XmlHelper.
 * The string constants name the XML attributes, and their AttStd attributes describe them. The
 * start orientation and its variation are passed through VariantManager after reading.
 * GetRandomOrientatie and OrientatieInBereik then both treat them as a window centred on
 * StartOrientatie.
 */
using static Obraro.Lib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;


namespace Obraro
{
	/// <summary>
	/// Definitie van een herhaling in de tegeldefinitie-xml
	/// </summary>
	public class DefHerhaling : DefBase
	{
		/// <summary>
		/// Combination mode flags; after construction at least one of these two is true.
		/// </summary>
		public bool CombineerDoorPlakken { get; private set; }
		public bool CombineerDoorStapelen { get; private set; }
		public int AantalKoppels { get; private set; }
		public double TegelSize { get; private set; }
		/// <summary>
		/// Absolute click distance, derived in the constructor from TegelSize and the
		/// KlikStraalPerc percentage.
		/// </summary>
		public double KlikStraal { get; private set; }
		public double StartOrientatie { get; private set; }
		/// <summary>
		/// Full width of the orientation window, not its half; both methods below use half of it on
		/// each side of StartOrientatie.
		/// </summary>
		public double StartOrientatieVariatie { get; private set; }
		public bool NegatieveEvaluatie { get; private set; }
		public bool GelijkeIndexToegestaan { get; private set; }
		public bool VerschillendeIndexToegestaan { get; private set; }
		public bool IndexGebaseerdeKlikVolgorde { get; private set; }
		/// <summary>
		/// Spel bell codes read from the pipe-delimited MatchSpelBelCodes attribute.
		/// </summary>
		public string[] MatchSpelBelCodes { get; private set; }
		/// <summary>
		/// Starts empty and is not filled by the constructor.
		/// </summary>
		public List<DefSpelBellen> SpelBellen = new List<DefSpelBellen>();

		// ReSharper disable InconsistentNaming
		[AttStd("ndHerhaling", "Als deze optie true is worden tegels geklikt door ze tegen elkaar te houden. (Default bij geen GEEN combinatie-attribuut)", enumAttType.Bool, DefaultValue = "True")]
		public const string attCombineerDoorPlakken = "CombineerDoorPlakken";

		[AttStd("ndHerhaling", "Als deze optie true is worden tegels geklikt door ze op elkaar te leggen. (Default bij combinatievlaggen beiden false)", enumAttType.Bool, DefaultValue = "True")]
		public const string attCombineerDoorStapelen = "CombineerDoorStapelen";

		[AttStd("ndHerhaling", "Grootte van de tegel.", enumAttType.Size, DefaultValue = cDefaultTegelSize)]
		public const string attTegelSize = "TegelZijde";

		[AttStd("ndHerhaling", "Aantal koppels die aan elkaar gekoppeld moeten worden in het huidige level.", enumAttType.Int, DefaultValue = 1)]
		public const string attAantalkoppels = "Aantalkoppels";

		[AttStd("ndHerhaling", "Afstand uitgedrukt in percentage van de tegelsize die wordt gebruikt voor definieren van gebied waarbinnen de tegels kunnen klikken.", enumAttType.Int, DefaultValue = "100")]
		public const string attKlikStraalPerc = "KlikStraalPerc";

		public const string attSterrenDir = "SterrenDir";
		public const string cDefaultSterrenDir = "Sterren";
		public const double cDefaultTegelSize = 120; 

		[AttStd("ndHerhaling", "(Pipe delimited) spelbelcode(s) voor de animaties die aan de matches gekoppeld (zijn).", enumAttType.SpelBelCode, DefaultValue = "")]
		public const string attMatchSpelBelCodes = "MatchSpelBelCodes";

		[AttStd("ndHerhaling", "Start orientatie van de tegels", enumAttType.Orientatie, DefaultValue = 0)]
		public const string attStartOrientatie = "StartOrientatie";

		[AttStd("ndHerhaling", "Variatie van de startorientatie  (-1/2 * variatie + startorientatie T/M startorientatie + 1/2 * variatie)", enumAttType.Double, DefaultValue = 360)]
		public const string attStartOrientatieVariatie = "StartOrientatieVariatie";

		[AttStd("ndHerhaling", "Maak de evaluatie negatief. D.w.z. tegels die NIET in dezelfde groep zitten matchen.", enumAttType.Bool, DefaultValue = false)]
		public const string attNegatieveEvaluatie = "NegatieveEvaluatie";

		[AttStd("ndHerhaling", "Flag die de evaluatie bepaald: true betekent Itemindex (=volgnummer) gelijk toestaan. Let op: false mag niet gecombineerd met NegatieveEvaluatie=true!", enumAttType.Bool, DefaultValue = true)]
		public const string attGelijkeIndexToegestaan = "GelijkeIndexToegestaan";

		[AttStd("ndHerhaling", "Flag die de evaluatie bepaald: true betekent Itemindex (=volgnummer) ongelijk toestaan. Let op: false mag niet gecombineerd met NegatieveEvaluatie=true!", enumAttType.Bool, DefaultValue = true)]
		public const string attVerschillendeIndexToegestaan = "VerschillendeIndexToegestaan";

		[AttStd("ndHerhaling", "Als deze vlag true is wordt de volgorde van twee gekoppelde tegels primair door de index bepaald. Anders door de groepsvolgorde.", enumAttType.Bool, DefaultValue = false)]
		public const string attIndexGebaseerdeKlikVolgorde = "IndexGebaseerdeKlikVolgorde";
		
		/// <summary>
		/// Reads every setting from the given element, falling back to the listed defaults when an
		/// attribute is absent.
		/// </summary>
		public DefHerhaling(XmlElement herhalingNode)
		{
			CombineerDoorStapelen = XmlHelper.GetBoolAttributeValue(herhalingNode, attCombineerDoorStapelen, false);
			CombineerDoorPlakken = XmlHelper.GetBoolAttributeValue(herhalingNode, attCombineerDoorPlakken, false);
			// When neither flag is true, pick exactly one: an explicit CombineerDoorPlakken
			// attribute (set to false) switches to stacking, otherwise sticking is used, so at
			// least one combination mode is always on.
			if ((!CombineerDoorStapelen) && (!CombineerDoorPlakken))
			{
				if (herhalingNode.HasAttribute(attCombineerDoorPlakken)) 
					CombineerDoorStapelen = true;
				else
					CombineerDoorPlakken = true;
			}
			// TegelSize must be read before KlikStraal because the radius is a fraction of it.
			TegelSize = XmlHelper.GetSizeAttribute(herhalingNode, attTegelSize, cDefaultTegelSize);
			AantalKoppels = XmlHelper.GetIntAttributeValue(herhalingNode, attAantalkoppels, 1);
			double klikStraalPerc = XmlHelper.GetDoubleAttributeValue(herhalingNode, attKlikStraalPerc, 100);
			// For example, TegelZijde 120 with KlikStraalPerc 75 gives 120 * 75 / 100 = 90;
			// without the attribute the radius equals the tile size.
			KlikStraal = TegelSize * klikStraalPerc / 100;
			MatchSpelBelCodes = XmlHelper.GetSpelBelCodeAttributeValue(herhalingNode, attMatchSpelBelCodes);

			StartOrientatie = XmlHelper.GetOrientatieAttributeValue(herhalingNode, attStartOrientatie, 0);
			StartOrientatieVariatie = XmlHelper.GetDoubleAttributeValue(herhalingNode, attStartOrientatieVariatie, 360);
			// Both raw values are read first, and only then corrected, so the corrected values
			// replace them.
			StartOrientatie = VariantManager.CorrectStartOrientatie(StartOrientatie);
			StartOrientatieVariatie = VariantManager.CorrectStartOrientatieVariatie(StartOrientatieVariatie);

			NegatieveEvaluatie = XmlHelper.GetBoolAttributeValue(herhalingNode, attNegatieveEvaluatie, false);
			// Both index flags default to true, so by default tiles match regardless of whether
			// their indexes are equal.
			GelijkeIndexToegestaan = XmlHelper.GetBoolAttributeValue(herhalingNode, attGelijkeIndexToegestaan, true);
			VerschillendeIndexToegestaan = XmlHelper.GetBoolAttributeValue(herhalingNode, attVerschillendeIndexToegestaan, true);
			IndexGebaseerdeKlikVolgorde = XmlHelper.GetBoolAttributeValue(herhalingNode, attIndexGebaseerdeKlikVolgorde, false);
        }
		
		// ReSharper restore InconsistentNaming

		// ReSharper disable once UnusedMember.Global
		public double GetRandomOrientatie()
		{
			// Shifts a draw taken between 0 and the variation down by half the variation, so the
			// result is centred on StartOrientatie: with start 90 and variation 60, a draw of 10
			// gives 90 + 10 - 30 = 70.
			return StartOrientatie + RandomFuncs.RandomDouble(0, StartOrientatieVariatie) - 0.5 * StartOrientatieVariatie;
		}

		/// <summary>
		/// Wraps the value into -180..180 by whole turns, then tests it against the open window
		/// StartOrientatie ± half the variation.
		/// </summary>
		public bool OrientatieInBereik(double value)
		{
			// The loops handle any number of turns: 730 becomes 370 and then 10, and 350 becomes
			// -10.
			while (value > 180)
				value -= 360;

			while (value < -180)
				value += 360;

			// Both bounds are strict, so with start 0 and variation 360 an angle of exactly 180 or
			// -180 is outside the window.
			return value < StartOrientatie + (0.5 * StartOrientatieVariatie) && value > StartOrientatie - (0.5 * StartOrientatieVariatie);
		}
	}
}
