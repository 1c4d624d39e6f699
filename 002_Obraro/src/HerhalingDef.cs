/*
 * Reads the settings of one repetition level from a single XML element into read-only properties:
 * stack count and height, background image, timing, title, shuffle and skip flags, and how the
 * next question is picked. Every value has a fallback for when its attribute is absent. The
 * attribute metadata on the constants describes the XML for each setting, including which
 * attributes are required and which option strings are allowed. DefGroep uses this object's
 * LeesTijd and WachtTijdGeluid as the fallbacks for its own timing.
 */
using System;
using System.Xml;

//basisobject dat de structuur van het xml level verteegenwoordigt
namespace Obraro
{
	public class HerhalingDef : DefBase
	{
		[AttStd("ndHerhaling", "Aantal stapels vragen. Moet minstens 1 zijn.", enumAttType.Int, Verplicht=true)]
		public const string atAantalStapels = "AantalStapels";
		[AttStd("ndHerhaling", "Aantal vragen per stapel. Moet minstens 1 zijn.", enumAttType.Int, Verplicht=true)]
		public const string atStapelHoogte = "StapelHoogte";
		[AttStd("ndHerhaling", "Als deze vlag op true wordt gezet, dan wordt de uitlegfase overgeslagen.", enumAttType.Bool, Verplicht=false, DefaultValue=false)]
		public const string atSkipUitleg = "SkipUitleg";
		[AttStd("ndHerhaling", "Als deze vlag op true wordt gezet, dan wordt het vraagplaatje van de gekozen vraag niet op het wiel getoond.", enumAttType.Bool, Verplicht = false, DefaultValue = false)]
		public const string atSkipToonVraagIcon = "SkipToonVraagIcon";
		[AttStd("ndHerhaling", "Achtergrondplaatje bij huidige level.", enumAttType.Bestand, DirName="Content", Verplicht=true)]
		public const string atAchtergrond = "Achtergrond";
		[AttStd("ndHerhaling", "Tijd dat plaatje wordt getoond voor de vraag gesteld wordt. (Kan gedefinieerd worden op 3 niveaus)", enumAttType.Double)]
		public const string atLeesTijd = "LeesTijd";
		[AttStd("ndHerhaling", "Tijd dat plaatje wordt getoond voor het geluid afgespeeld wordt. Analoog aan leestijd voor het plaatje. Default waarde = {LeesTijd}. (Kan gedefinieerd worden op 3 niveaus)", enumAttType.Double)]
		public const string atWachtTijdGeluid = "WachtTijdGeluid";
		[AttStd("ndHerhaling", "Titel van kwis (huidige level). Deze verschijnt als rotator tekst (buitenste ring). Obsolete: zie wielknop. Default voor als deze NIET op de wielknop is gedefinieerd.", enumAttType.String, IsObsolete=true)]
		public const string atTitel = "Titel";
		[AttStd("ndHerhaling", "Waarde die aangeeft of de keuze mogelijkheden v/d vragen wel/niet geschud worden.", enumAttType.Bool, DefaultValue=true)]
		public const string atSchudOpties = "SchudOpties";
		[AttStd("ndHerhaling", "Hiermee wordt ingesteld hoe de volgende vraag bepaald wordt.", enumAttType.String, DefaultValue="Handmatig", Opties=new string[] { "Handmatig", "Volgende", "Willekeurig" }, OptiesUitleg=new string[] { "De vraag van de aangeraakt stapel wordt getoond. Als volgende-vraag-knop wordt ingedrukt, wordt de eerste of volgende vraag getoond.",
																																															"Zowel bij indrukken van de volgende-vraag-knop, als bij indrukken van een stapel, wordt de EERST VOLGENDE vraag getoond.",
																																															"Zowel bij indrukken van de volgende-vraag-knop, als bij indrukken van een stapel, wordt een WILLEKEURIGE vraag getoond." })]
		public const string atVolgendeVraagKeuze = "VolgendeVraagKeuze";
		public const string cLayout = "Layout";

		public int AantalStapels { get; private set; }
		public int StapelHoogte { get; private set; }
		public string AchtergrondPlaatje { get; private set; }
		public double LeesTijd { get; private set; }
		public double WachtTijdGeluid { get; private set; }
		public string Titel { get; private set; }
		public bool SchudOpties { get; private set; }
		public bool SkipUitleg { get; private set; }
		public bool SkipToonVraagIcon { get; private set; }
		public enumVolgendeVraagKeuze VolgendeVraagKeuze { get; private set; }

		public HerhalingDef(XmlNode node)
		{
			string rawpath = XmlHelper.GetStringAttribute(node as XmlElement, atAchtergrond, "");
			// An absent attribute reaches ContentFilePath as an empty string.
			AchtergrondPlaatje = KwizzLib.ContentFilePath(rawpath);
			// Both stack values fall back to 1 when their attribute is absent.
			AantalStapels = XmlHelper.GetIntAttributeValue(node as XmlElement, atAantalStapels, 1);
			StapelHoogte = XmlHelper.GetIntAttributeValue(node as XmlElement, atStapelHoogte, 1);
			// -1 marks "not set". DefGroep treats any value of zero or below here as unusable and
			// falls back further.
			LeesTijd = XmlHelper.GetDoubleAttributeValue(node as XmlElement, atLeesTijd, -1);
			// The default is the LeesTijd read just before, so these two lines must keep this
			// order. LeesTijd="4" without WachtTijdGeluid gives 4. With neither attribute both are
			// -1, and DefGroep then uses the group's own LeesTijd.
			WachtTijdGeluid = XmlHelper.GetDoubleAttributeValue(node as XmlElement, atWachtTijdGeluid, LeesTijd);
			Titel = XmlHelper.GetStringAttribute(node as XmlElement, atTitel, "");
			// Defaults to true, matching DefaultValue in the metadata, so options are shuffled
			// unless the XML disables it.
			SchudOpties = XmlHelper.GetBoolAttributeValue(node as XmlElement, atSchudOpties, true);
			SkipUitleg = XmlHelper.GetBoolAttributeValue(node as XmlElement, atSkipUitleg, false);
			SkipToonVraagIcon = XmlHelper.GetBoolAttributeValue(node as XmlElement, atSkipToonVraagIcon, false);
			// Falls back to Handmatig; the metadata allows Handmatig, Volgende and Willekeurig.
			VolgendeVraagKeuze = XmlHelper.GetEnumValue(node as XmlElement, atVolgendeVraagKeuze, enumVolgendeVraagKeuze.Handmatig);
		}
	}
}
