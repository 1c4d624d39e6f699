using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro {
    
    public static partial class DocumentCreator {
        
        /// <summary>
        /// Writes the Varianten chapter as one div under parentHoofdStuk. Pieces are appended in
        /// call order, so the order of the calls is the order of the text in the handbook. AddTekst
        /// without the trailing true continues on the same line, which lets a link sit inside a
        /// sentence. Only the last piece of a sentence passes true.
        /// </summary>
        public static void WriteSectieVarianten(System.Xml.XmlElement parentHoofdStuk, MetaAppInfo appInfo) {
			XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddBoldTekst(div,"Inleiding.", true);
			HtmlHelper.AddTekst(div, "Via het configattribuut ");
			// The label and the target attribute are the same XmlHelper constant on ndRoot, so
			// renaming the attribute changes both.
			AddLinkToAttribuut(div,XmlHelper.attVariant, "ndRoot" ,XmlHelper.attVariant);
			HtmlHelper.AddTekst(div," op de root-node kunnen varianten gedefinieerd worden.", true);
			HtmlHelper.AddTekst(div,"Bij een variant wordt standaard (spel) functionaliteit uitgezet of gewijzigd.", true);

			HtmlHelper.AddLineBreak(div);
			
			HtmlHelper.AddTekst(div, "De twee belangrijkste toepassingen zijn:", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div,"1) Applicatie prikkelarm maken.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div,"2) Applicatie geschikt maken voor verticaal scherm.", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div, "Merk op: een variant is dus iets anders dan de ");
			AddLinkToSectie(div, "applicatie mode", enumMetaSectie.Tools );
			HtmlHelper.AddTekst(div, ".", true);
			
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddBoldTekst(div,"Toepassing prikkelarm.", true);
			HtmlHelper.AddTekst(div, "Variant-definities zijn toegevoegd om d.m.v. een minimale wijziging in de config van een bestaande applicatie (vulling) een prikkelarme variant te maken.", true);

			HtmlHelper.AddLineBreak(div);

				// Calls on vb1 go into the example box, and calls on div continue after it. The
				// extra indentation of these lines in the source has no effect on the output.
				XmlElement vb1 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb1, "Voorbeeld: variant prikkelarm.");
				// This is a verbatim string, so doubled quotes become single quotes. The newlines
				// before and after it, the four leading spaces and the trailing spaces are all
				// part of the code block that is shown.
				HtmlHelper.VbCode(vb1, Environment.NewLine + @"    " + @"<Oefening Variant=""PrikkelArm(_prikkelarm, true)"">       " + Environment.NewLine);
				HtmlHelper.VbTekst(vb1, "Dit is de standaard (config) definitie voor de variant prikkelarm.", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddLineBreak(div);

			// The keyword comes from enumVariantDefinitie.ToString(), so renaming the member
			// changes this text. The bullets that follow are literal text and are not derived from
			// that keyword.
			HtmlHelper.AddTekst(div, "Merk op: het (actionstring) keyword: " + Lib.Kootjes(enumVariantDefinitie.PrikkelArm.ToString()) + " zorgt voor de volgende instellingen:", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div,"*) Alle achtergrondplaatjes worden vervangen door een effen 'gemiddelde' kleur.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div,"*) Bij het inlezen van plaatjes wordt gebruik gemaakt van een alternatieve voorkeurs directory.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "*) Alle voorwerprotaties worden geblokkeerd.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "*) Alle spelbellen worden geblokkeerd.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "*) Bij levelovergangen wordt een eventuele eindanimatie overgeslagen.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			
			HtmlHelper.AddBoldTekst(div, "Toepassing verticaal scherm.", true);
			HtmlHelper.AddTekst(div, "Een tweede toepassing van variant-definities is applicaties geschikt maken voor gebruik op een verticaal scherm.", true);
			
			HtmlHelper.AddLineBreak(div);
			
				XmlElement vb2 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb2, "Voorbeeld: verticaal scherm.");
				HtmlHelper.VbCode(vb2, Environment.NewLine + @"    " + @"<Oefening Variant=""SchermIsVerticaal(30)"">      " + Environment.NewLine);
				HtmlHelper.VbTekst(vb2, "Dit is de standaard (config) definitie voor om de applicatie geschikt te maken voor een verticaal scherm.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div, "Merk op: het (actionstring) keyword: " + Lib.Kootjes(enumVariantDefinitie.SchermIsVerticaal.ToString()) + " zorgt voor de volgende instellingen:", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "*) Alle spelspecifieke items die in de logica daarop voorbereid zijn worden rechtop geplaatst.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "*) Alle rotaties van variant-afhankelijke voorwerpen worden niet uitgevoerd.", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "*) Alle variant-afhankelijke voorwerpen worden rechtop gezet.", true);
			
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddBoldTekst(div, "Variant definitie.", true);
			HtmlHelper.AddTekst(div, "Varianten worden gedefinieerd als een ");
			AddLinkToSectie(div, "actionstring", enumMetaSectie.ActionStrings);
			HtmlHelper.AddTekst(div, " met de volgende opties:", true);


			// The rows come from appInfo for the VariantDefinitie actionstring type. New keywords
			// therefore appear in this table without any change here.
			WriteQuickTableActionString(div, "Opties (keywords)", "VariantDefinitie", appInfo);

			HtmlHelper.AddTekst(div, "Elk keywoord zorgt dat bij het starten van de applicatie 1 (of meer) vlaggen ingesteld wordt.", true);
			HtmlHelper.AddTekst(div, "Deze vlaggen maken dat functionaliteit in- of uitgeschakeld wordt. (Denk aan spelbellen, eindanimaties, voorwerprotaties, enz.)", true);
			HtmlHelper.AddTekst(div, "Daarnaast kan op deze manier functionaliteit gewijzigd worden. (Denk aan voorkeursdirectory voor plaatjes, orientatie voor stand verticaal vs plat, enz.)", true);

			HtmlHelper.AddLineBreak(div);

				XmlElement vb3 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb3, "Voorbeeld: maak prikkelarm - onverkort");
				// This long form lists the same five settings as the bullets under the PrikkelArm
				// keyword above: AchtergrondEffen, PlaatjesVoorkeurDir, BlokVoorwerpRotaties,
				// BlokBellen and SkipEindAnimatie. Both are literal text, so a change to what
				// PrikkelArm sets has to be made in both places by hand.
				HtmlHelper.VbCode(vb3, Environment.NewLine + @"    " + @"<Oefening Variant=""AchtergrondEffen(true)|BlokBellen(true)|BlokVoorwerpRotaties(true,true)|PlaatjesVoorkeurDir(_prikkelarm)|SkipEindAnimatie(true)"">    " + Environment.NewLine);
				HtmlHelper.VbTekst(vb3, "Dit is de onverkorte schrijfwijze (lees: zonder gebruik keyword " + Lib.Kootjes(enumVariantDefinitie.PrikkelArm.ToString()) + ") van de standaard definitie voor de variant prikkelarm.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);

			// The example below depends on this left-to-right rule. In
			// "PrikkelArm(_prikkelarm,true)|SkipEindAnimatie(false)" the second keyword runs last
			// and sets the skip flag back to false after PrikkelArm has set it.
			HtmlHelper.AddTekst(div, "De keywords van de variant-actionstrings worden van links (eerst) naar rechts (laatst) uitgevoerd.", true);
			HtmlHelper.AddTekst(div, "Latere acties (vlag-settings) kunnen eerdere acties overschrijven.", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div, "Hierdoor kun je d.m.v. ontkenning de applicatie 'deels' prikkelarm maken en specifieke functionaliteit in tact laten.", true);

			HtmlHelper.AddLineBreak(div);

				XmlElement vb4 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb4, "Voorbeeld: maak prikkelarm, behoud eindanimatie");
				HtmlHelper.VbCode(vb4, Environment.NewLine + @"    " + @"<Oefening Variant=""PrikkelArm(_prikkelarm,true)|SkipEindAnimatie(false)"">    " + Environment.NewLine);
				HtmlHelper.VbTekst(vb4, "Hiermee wordt de prikkelarme variant gedefinieerd, behalve dat de eindanimaties NIET uitgeschakeld worden.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddBoldTekst(div, "Varianten en voorwerpen.", true);

			HtmlHelper.AddTekst(div, "Varianten kunnen de config-instellingen van een voorwerp overrulen.", true);
			HtmlHelper.AddTekst(div, "Voorbeelden hiervan zijn: rotaties uitschakelen en voorwerpen rechtop zetten (lees: orientatie = 0)", true);

			HtmlHelper.AddLineBreak(div);
			
			HtmlHelper.AddTekst(div, "In de meeste gevallen zal dit gewenst zijn, in sommige neutraal, en in enkele gevallen ongewenst.", true);
			HtmlHelper.AddTekst(div, "Bijvoorbeeld i.g.v. 4 plaatjes (voorwerpen) die samen een rand om het scherm maken, wil je dat de orientatie nooit verandert.", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div,"De oplossing voor dit probleem is het voorwerp attribuut: ");
			AddLinkToAttribuut(div, VoorwerpDef.attVariantAfhankelijkheid, "ndVoorwerp", VoorwerpDef.attVariantAfhankelijkheid);
			HtmlHelper.AddTekst(div,".", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div,"Default is deze vlag: <niet gedefinieerd>.", true);
			HtmlHelper.AddTekst(div,"De status <niet gedefinieerd> wordt geinterpreteerd als 'afhankelijk'.", true);
			HtmlHelper.AddTekst(div, "Dat wil zeggen de voorwerp-instellingen zijn variant-afhankelijk: zij kunnen verschillen van variant tot variant.", true);
			HtmlHelper.AddTekst(div, "Anders gezegd: van een 'afhankelijk' voorwerp kunnen de config-instellingen door een variant-definitie overruled worden.", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div, "Dit gedrag kan - na een handmatige controle - bevestigd worden door door het attribuut te vullen met de waarde: " + Lib.Kootjes(enumVariantAfhankelijkheid.Afhankelijk.ToString()) + ".", true);
			HtmlHelper.AddTekst(div, "Maar dit gedrag kan ook uitgezet worden. In dat geval moet het attribuut gevuld worden met de waarde: " + Lib.Kootjes(enumVariantAfhankelijkheid.Onafhankelijk.ToString()) + ".", true);

			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddTekst(div, "Het vullen van de voorwerp-vlag " + Lib.Kootjes(VoorwerpDef.attVariantAfhankelijkheid) + " kan ondersteund worden m.b.v. het tool: ");
			AddLinkToParagraaf(div, "Scan" , enumMetaParTools.Scan);
			HtmlHelper.AddTekst(div, ".", true);

			HtmlHelper.AddLineBreak(div);
			
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			
			HtmlHelper.AddBoldTekst(div,"Varianten en alternatieve plaatjes.", true);
			HtmlHelper.AddTekst(div, "Door een alternatieve voorkeursdirectory te definieren kunnen in de (prikkelarme) variant aangepaste plaatjes gebruikt worden.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddTekst(div, "Uitgangspunt hierbij is:", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "1) Het gaat hier om incidentele aanpassingen. D.w.z. beperkt in aantal).", true);
			AddTab(div, 1);
			HtmlHelper.AddTekst(div, "2) De alternatieve directory wordt in de variant defintie gedefinieerd. Verder worden de wijzigingen ALLEEN op file niveau gedefinieerd.", true);

			HtmlHelper.AddLineBreak(div);
			

			HtmlHelper.AddTekst(div, "Een alternatieve voorkeurs directory kan ingesteld worden m.b.v. de keywords: ");
			// The label and the keyword target are both the enum member name, so they always
			// match. The same pair of links is written again further down for the extension
			// tolerance.
			AddLinkToActionStringKeyWord(div, enumVariantDefinitie.PrikkelArm.ToString(), "VariantDefinitie", enumVariantDefinitie.PrikkelArm.ToString());
			HtmlHelper.AddTekst(div, " en ");
			AddLinkToActionStringKeyWord(div, enumVariantDefinitie.PlaatjesVoorkeurDir.ToString(), "VariantDefinitie", enumVariantDefinitie.PlaatjesVoorkeurDir.ToString() );
			HtmlHelper.AddTekst(div, ".", true);
			
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddTekst(div, "Als een alternatieve directory gedefinieerd is, dan is de logica alsvolgt: ", true);
		

			HtmlHelper.AddTekst(div, "1) Van INDIVIDUEEL GEDEFINIEERDE plaatjes wordt eerst gekeken of er een versie is in de alternatieve directory. Zo ja, dan wordt deze gebruikt.", true);
            HtmlHelper.AddTekst(div, "2) Van plaatjes die als GROEP behandeld worden (spelbellen, sprite-animaties, etc.) wordt eerst gekeken of de definierende directory in de alternatieve directory bestaat. Zo ja, dan worden de files hierin gebruikt.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Let op: in situatie 2) moet de de directory minstens 1 plaatje bevatten om gebruikt te worden.", true);

			HtmlHelper.AddLineBreak(div);
			
				XmlElement vb6 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb6, "Voorbeeld: WielSpel - andere schijf");
				HtmlHelper.VbCode(vb6, Environment.NewLine + @"    " + @"<Oefening Variant=""PrikkelArm(_prikkelarm, true)"">" + Environment.NewLine);
				HtmlHelper.VbTekst(vb6, "Bij deze instelling wordt een ander schijf-plaatje gebruikt door in de directory:", true);
				AddTab(vb6, 1);
				// A verbatim string keeps the backslashes as written. The directory name matches
				// the first argument of PrikkelArm in the example code above.
				HtmlHelper.VbTekst(vb6, @"\resources\_prikkelarm\achtergronden\", true);
				HtmlHelper.VbTekst(vb6, "een aangepaste versie te plaatsen.", true);
				HtmlHelper.AddLineBreak(vb6);
				HtmlHelper.VbTekst(vb6, "Let op: de filename van het origineel en de variant moeten hetzelfde zijn!", true);

			HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
			
				XmlElement vb7 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb7, "Voorbeeld: Treinspel - locomotief animatie verwijderen.");
				HtmlHelper.VbCode(vb7, Environment.NewLine + @"    " + @"<Oefening Variant=""PrikkelArm(_prikkelarm, true)"">" + Environment.NewLine);
				HtmlHelper.VbTekst(vb7, "Bij deze instelling wordt een eventuele locomotief-animatie (wolkjes, lopende zebra, etc.) verwijderd door in de directory:", true);
				AddTab(vb7, 1);
				HtmlHelper.VbTekst(vb7, @"\resources\_prikkelarm\treinen\", true);
				HtmlHelper.VbTekst(vb7, "kopieen te maken van de locomotief (sub) directories.(bijv trein1, trein2, trein3, enz.)", true);
				HtmlHelper.VbTekst(vb7, "uit deze kopieen moeten alle plaatjes OP EEN NA verwijderd worden.", true);
				HtmlHelper.AddLineBreak(vb7);
				HtmlHelper.VbTekst(vb7, "Merk op: de filename van de variant hoeft niet gelijk te (blijven) aan het origineel.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			
				XmlElement vb8 = HtmlHelper.VbStart(div);
				HtmlHelper.VbTitle(vb8, "Voorbeeld: Plankspel - specifieke belanimaties uitschakelen.");
				HtmlHelper.VbCode(vb8, Environment.NewLine + @"    " + @"<Oefening Variant=""PrikkelArm(_prikkelarm, true)|BlokBellen(false)"">" + Environment.NewLine);
				HtmlHelper.VbTekst(vb8, "Bij deze instelling worden belanimaties getoond.", true);
				HtmlHelper.VbTekst(vb8, "Dit kan nodig zijn omdat bijv. bij plankspel bellen functioneel zijn.", true);
				HtmlHelper.VbTekst(vb8, "Specifieke bel-animaties kunnen uitgeschakeld (lees: onzichtbaar) gemaakt worden door in de directory: ", true);
				AddTab(vb8, 1);
				HtmlHelper.VbTekst(vb8, @"\resources\_prikkelarm\", true);

			HtmlHelper.VbTekst(vb8, "de directory van de belanimatie te maken. Plaats vervolgens in deze directory een (klein) transparant plaatje.", true);
			HtmlHelper.VbTekst(vb8, "uit deze kopieen moeten alle plaatjes OP EEN NA verwijderd worden.", true);


			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddBoldTekst(div, "Alternatieve plaatjes en extensie-tolerantie.", true);
			HtmlHelper.AddTekst(div, "Als in de config de naam van een plaatje wordt opgegeven met een verkeerde extensie, dan wordt het plaatje toch gelezen m.b.v. een fallback mechanisme.", true);
			HtmlHelper.AddTekst(div, "Het is mogelijk deze extensie tolerantie ook te activeren bij het gebruik van alternatieve plaatjes in de voorkeurdirectory.", true);
			
			HtmlHelper.AddLineBreak(div);
			
			// Parameter positions are counted from one here: the 3rd argument of PrikkelArm and
			// the 2nd of PlaatjesVoorkeurDir.
			HtmlHelper.AddTekst(div, "Deze variant functionaliteit wordt geactiveerd door de 3e parameter van ");

			AddLinkToActionStringKeyWord(div, enumVariantDefinitie.PrikkelArm.ToString(), "VariantDefinitie", enumVariantDefinitie.PrikkelArm.ToString());
			HtmlHelper.AddTekst(div, " of de 2e parameter van ");
			AddLinkToActionStringKeyWord(div, enumVariantDefinitie.PlaatjesVoorkeurDir.ToString(), "VariantDefinitie", enumVariantDefinitie.PlaatjesVoorkeurDir.ToString());
			HtmlHelper.AddTekst(div, " de waarde 'true' mee te geven.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddTekst(div, "Let op: deze activering vraagt veel extra rekencapaciteit. Daarom ... ", true);

			// WrsStart opens a warning box, and AdvStart further down opens an advice box. Only
			// text written to adv1 is inside this box. The lines after it are written to div.
			XmlElement adv1 = HtmlHelper.WrsStart(div);
			HtmlHelper.AddTekst(adv1, "Gebruik de extensie-tolerantie voor alternatieve plaatjes alleen wanneer dit echt nodig is.");
			HtmlHelper.AddTekst(div, "In de meeste gevallen kan hier eenvoudig omheen gewerkt worden door de config.xml te corrigeren.", true);
			HtmlHelper.AddTekst(div, "M.b.v. de ");
			AddLinkToParagraaf(div, "check functionaliteit",  enumMetaParTools.Check);
			HtmlHelper.AddTekst(div, " kunnen onjuiste extensies snel opgespoord worden.", true);

			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);

			HtmlHelper.AddBoldTekst(div,"Varianten en include files.", true);
			// Here the keyword goes through Lib.Kootjes, while the sentence a few lines down
			// inserts the same name without it.
			HtmlHelper.AddTekst(div, "Zoals de naam " + Lib.Kootjes(enumVariantDefinitie.PlaatjesVoorkeurDir.ToString()) + " al zegt, is deze optie alleen bedoeld voor plaatjes.", true);
			HtmlHelper.AddTekst(div, "Hierop is 1 uitzondering gemaakt: include files.", true);

			XmlElement adv2 = HtmlHelper.AdvStart(div);
			HtmlHelper.AddTekst(adv2, "Zoals je alternatieve plaatjes kunt definieren, zo kun je ook alternatieve include files definieren.", true);

			HtmlHelper.AddTekst(div, "De naam " + enumVariantDefinitie.PlaatjesVoorkeurDir.ToString() +  " is dus een beetje verwarrend: ", true);
			HtmlHelper.AddTekst(div, "In deze directory worden dus zowel de alternatieve plaatjes- als de alternatieve includefiles gezet.", true);
			
			HtmlHelper.AddLineBreak(div);
			
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
			HtmlHelper.AddLineBreak(div);
		}
        
        /// <summary>
        /// Writes one version table. Only entries whose IsSpelSpecifiek equals spelSpecifiek are
        /// listed, ordered by Volgnummer. An empty list, or one without a match, gives a header row
        /// only. versies must not be null, because Where throws on a null source. The "Spel van
        /// wijziging" cell is added to the header and to each row under the same condition. The two
        /// must stay paired, or cells shift under the wrong headers.
        /// </summary>
        private static void WriteSectieVersie(XmlNode parent, List<MetaVersie> versies, bool spelSpecifiek) {
            XmlElement table = HtmlHelper.AddTable(parent);
        
            XmlElement tr = HtmlHelper.AddTableRow(table);
        	// The background colour is set on the header row only.
        	tr.SetAttribute("bgcolor", "#ADD8E6");
        	HtmlHelper.AddTableCell(tr, "Versie");
        	HtmlHelper.AddTableCell(tr, "Datum");

			if (!spelSpecifiek) { HtmlHelper.AddTableCell(tr, "Spel van wijziging."); }
			
			HtmlHelper.AddTableCell(tr, "Omschrijving");
			
        	foreach(MetaVersie version in versies.Where(v => v.IsSpelSpecifiek == spelSpecifiek).OrderBy(x => x.Volgnummer)) {
        		XmlElement tr2 = HtmlHelper.AddTableRow(table);
        		HtmlHelper.AddTableCell(tr2, version.Versie);
        		HtmlHelper.AddTableCell(tr2, version.Datum);
				if (!spelSpecifiek) { HtmlHelper.AddTableCell(tr2, version.SpelVanWijziging); }
				HtmlHelper.AddTableCell(tr2, version.Omschrijving);
        	}
        
        	HtmlHelper.AddLineBreak(parent);
        }


		/// <summary>
		/// Maps each example to its index title. Any value without a line here returns an empty
		/// string, which SchrijfVoorbeeldRegel passes on as the link text. A new enumMetaVoorbeeld
		/// member therefore needs a line in this method.
		/// </summary>
		private static string GetVoorbeeldTitle(enumMetaVoorbeeld vb) {
			if (vb == enumMetaVoorbeeld.TestXaml) {return	"Test xaml-code.";}
			if (vb == enumMetaVoorbeeld.LevelEindeNaXSec) {return "Leveleinde na X seconden.";}
			if (vb == enumMetaVoorbeeld.SaveEnRestoreLevel) {return "Knoppen voor 'save level' en 'restore level'.";}
			if (vb == enumMetaVoorbeeld.AnsichtKaartSchuifSpel) {return "Ansichtkaart bij schuifspel.";}
			if (vb == enumMetaVoorbeeld.PlaatsNaamBord) {return "(Plaats)naambord.";}
			if (vb == enumMetaVoorbeeld.SpelerNaamPlaatje) { return "(Speler)naamplaatje."; }
			if (vb == enumMetaVoorbeeld.StaafDiagrammenKaartSpel) {return "Staafdiagrammen bij kaartspel.";}
			if (vb == enumMetaVoorbeeld.HelpXopRij) {return "Helpknop voor spel X (drie, vier, .. ) op een rij.";}
			if (vb == enumMetaVoorbeeld.HelpKnopVoorwerp) {return "Helpknop m.b.v. een animerend voorwerp.";}
			if (vb == enumMetaVoorbeeld.TijdKlok) {return "Tijdklok.";}
			if (vb == enumMetaVoorbeeld.SluitKnoppen) {return "Sluitknoppen.";}
			if (vb == enumMetaVoorbeeld.AftelKlokViaLayout) {return "Aftelklok m.b.v. voorwerp-layout.";}
			if (vb == enumMetaVoorbeeld.AftelKlokViaSpelTeller) {return "Aftelklok m.b.v. een SpelTeller.";}
			if (vb == enumMetaVoorbeeld.GeluidKnop) {return "Geluidknop";}
			if (vb == enumMetaVoorbeeld.InactivityResetter) {return "Inactivity resetter.";}
			
			return string.Empty;
		}
					
		/// <summary>
		/// The anchor goes into its own div, and the example box is appended to div after it. Both
		/// are children of div, with the anchor directly before the box. The caller gets the box
		/// and writes the example into it.
		/// </summary>
		private static XmlElement StartVoorbeeld(XmlElement div, enumMetaVoorbeeld vb) {
			XmlElement div2 = HtmlHelper.AddElement(div, "div");
			
			string anchormName = GetAnchorNameFromVoorbeeld(vb);
			HtmlHelper.AddAncherPoint(div2, anchormName);

			XmlElement div3 = HtmlHelper.VbStart(div);
			
			return div3;
		}
		
		
		/// <summary>
		/// The index lists the examples one call at a time in this fixed order, so an example only
		/// appears here once a line is added. Each line refers to its example by the same
		/// enumMetaVoorbeeld value that StartVoorbeeld uses for the anchor.
		/// </summary>
		private static void WriteSectieVoorbeelden(XmlElement parentHoofdStuk, MetaAppInfo appInfo) {
			XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

			HtmlHelper.AddLineBreak(div);

			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.AftelKlokViaLayout, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.AftelKlokViaSpelTeller, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.AnsichtKaartSchuifSpel, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.GeluidKnop, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.HelpXopRij, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.HelpKnopVoorwerp, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.InactivityResetter, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.LevelEindeNaXSec, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.PlaatsNaamBord, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.SaveEnRestoreLevel, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.SluitKnoppen, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.SpelerNaamPlaatje, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.StaafDiagrammenKaartSpel, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.TestXaml, 1);
			SchrijfVoorbeeldRegel(div, enumMetaVoorbeeld.TijdKlok, 1);
		}
		
		/// <summary>
		/// diepte is the number of tabs written before the link. Every caller in this file passes
		/// 1.
		/// </summary>
		private static void SchrijfVoorbeeldRegel(XmlElement div, enumMetaVoorbeeld vb, int diepte) {	
			AddTab(div, diepte);
			AddLinkToVoorbeeld(div, GetVoorbeeldTitle(vb), vb);
			HtmlHelper.AddLineBreak(div);
		}
				
		/// <summary>
		/// Writes one index line per enumMetaParVoorwerpen value, in the ascending numeric order
		/// returned by Enum.GetValues. _voorwerpTitles needs an entry for every value.
		/// </summary>
		private static void WriteVoorwerpInhoud(XmlElement div) {
			HtmlHelper.AddLineBreak(div);

			foreach (enumMetaParVoorwerpen par in Enum.GetValues(typeof(enumMetaParVoorwerpen))) {
				XmlElement div2 = AddTab(div, 3);
				string anchormName = GetAnchorParagraaf(par);
				// The number is the enum value plus one, after the fixed 33 prefix. For example,
				// value 0 gives "33.1" and value 4 gives "33.5". StartVoorwerpParagraaf builds the
				// same number, so the index and the headings agree only while both use this
				// formula. The index has one space after the number and no "Voorwerpen: " prefix.
				string title = 33.ToString() + @"." + ((int)par + 1).ToString() + " " + _voorwerpTitles[par];
				HtmlHelper.AddAncherLink(div2, anchormName, title);
				HtmlHelper.AddLineBreak(div2);
			}
		}
		
		/// <summary>
		/// The anchor is added before the H3 header, so it directly precedes the heading it belongs
		/// to. The anchor name depends only on the value, so each value should be started once per
		/// chapter.
		/// </summary>
		private static void StartVoorwerpParagraaf(XmlNode parent, enumMetaParVoorwerpen paragraaf) {
			string anchorParagraaf = GetAnchorParagraaf(paragraaf);
			string paragraafTitel = _voorwerpTitles[paragraaf];
			string title = 33.ToString() + @"." + ((int)paragraaf + 1).ToString() + "  Voorwerpen: " + paragraafTitel;
			
			HtmlHelper.AddAncherPoint(parent, anchorParagraaf);
			HtmlHelper.AddHeaderTekst(parent, "H3", title);
		}

	}
}
