/*
 * Builds parts of the generated HTML manual as an XmlElement tree through HtmlHelper: the variants
 * section with its config samples, a version-history table, a list of links to the examples, and
 * the table of contents and headings for the voorwerp paragraphs. Each method only appends to the
 * node it is given, so the page shows content in call order. Link targets and anchors are both
 * derived from the same enum value (enumMetaVoorbeeld or enumMetaParVoorwerpen), which keeps a
 * link and its target in step. The voorwerp table of contents and the paragraph headings share
 * _voorwerpTitles and the fixed chapter number 35.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the whole variants section into one new div under parentHoofdStuk. The Dutch text
        /// is fixed, and its order on the page is exactly the order of the calls below. appInfo is
        /// only consumed by WriteQuickTableActionString, which builds the keyword table further
        /// down.
        /// </summary>
        public static void WriteSectieVarianten(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement divTekst = HtmlHelper.AddDiv(parentHoofdStuk);
            
            // Text calls that are followed by a link in the same sentence leave out the trailing
            // true argument. Calls that finish a sentence pass it.
            HtmlHelper.AddBoldTekst(divTekst, "Inleiding.", true);
            HtmlHelper.AddTekst(divTekst, "Via het configattribuut ");
            // The arguments are the link text, the config node ("ndRoot") and the attribute on
            // that node. The target is chosen by the last two, not by the visible text.
            AddLinkToAttribuut(divTekst, "Variant", "ndRoot", "Variant");
            HtmlHelper.AddTekst(divTekst, " op de root-node kunnen varianten gedefinieerd worden.", true);
            HtmlHelper.AddTekst(divTekst, "Bij een variant wordt standaard (spel) functionaliteit uitgezet of gewijzigd.", true);

            HtmlHelper.AddLineBreak(divTekst);
            
            HtmlHelper.AddTekst(divTekst, "De twee belangrijkste toepassingen zijn:", true);
            // A tab at depth 1 comes before each list item, so the items line up indented under
            // the lead-in sentence.
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "1) Applicatie prikkelarm maken.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "2) Applicatie geschikt maken voor verticaal scherm.", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Merk op: een variant is dus iets anders dan de ");
            // The target section is picked by enumMetaSectie.Tools. Changing that enum value moves
            // the link without changing its visible text.
            AddLinkToSectie(divTekst, "applicatie mode", enumMetaSectie.Tools);
            HtmlHelper.AddTekst(divTekst, ".", true);
            

            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);



            HtmlHelper.AddBoldTekst(divTekst, "Toepassing prikkelarm.", true);
            HtmlHelper.AddTekst(divTekst, "Variant-definities zijn toegevoegd om d.m.v. een minimale wijziging in de config van een bestaande applicatie (vulling) een prikkelarme variant te maken.", true);
            HtmlHelper.AddLineBreak(divTekst);

            // VbStart opens an example block inside divTekst, and VbTitle/VbCode/VbTekst fill that
            // block. The AddLineBreak calls after it target divTekst again, so the spacing falls
            // outside the example block.
            XmlElement divVoorbeeld1 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld1, "Voorbeeld: variant prikkelarm.");
            // The sample is shown verbatim as config XML. The surrounding \r\n, the leading spaces
            // and the escaped quotes are part of what the reader sees, so edit them as literal
            // text.
            HtmlHelper.VbCode(divVoorbeeld1, "\r\n    <Oefening Variant=\"PrikkelArm(_prikkelarm, true)\">       \r\n");
            HtmlHelper.VbTekst(divVoorbeeld1, "Dit is de standaard (config) definitie voor de variant prikkelarm.", true);

            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);

            // The keyword name is written here as a plain string, not taken from
            // enumVariantDefinitie. Renaming the enum member will not update this sentence.
            HtmlHelper.AddTekst(divTekst, "Merk op: het (actionstring) keyword: " + Lib.Kootjes("PrikkelArm") + " zorgt voor de volgende instellingen:", true);

            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Alle achtergrondplaatjes worden vervangen door een effen 'gemiddelde' kleur.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Bij het inlezen van plaatjes wordt gebruik gemaakt van een alternatieve voorkeurs directory.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Alle voorwerprotaties worden geblokkeerd.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Alle spelbellen worden geblokkeerd.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Bij levelovergangen wordt een eventuele eindanimatie overgeslagen.", true);


            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddBoldTekst(divTekst, "Toepassing verticaal scherm.", true);
            HtmlHelper.AddTekst(divTekst, "Een tweede toepassing van variant-definities is applicaties geschikt maken voor gebruik op een verticaal scherm.", true);
            HtmlHelper.AddLineBreak(divTekst);

            XmlElement divVoorbeeld2 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld2, "Voorbeeld: verticaal scherm.");
            HtmlHelper.VbCode(divVoorbeeld2, "\r\n    <Oefening Variant=\"SchermIsVerticaal(30)\">      \r\n");
            HtmlHelper.VbTekst(divVoorbeeld2, "Dit is de standaard (config) definitie voor om de applicatie geschikt te maken voor een verticaal scherm.", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddLineBreak(divTekst);

            // As with PrikkelArm above, this keyword is hard-coded as a string.
            HtmlHelper.AddTekst(divTekst, "Merk op: het (actionstring) keyword: " + Lib.Kootjes("SchermIsVerticaal") + " zorgt voor de volgende instellingen:", true);

            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Alle spelspecifieke items die in de logica daarop voorbereid zijn worden rechtop geplaatst.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Alle rotaties van variant-afhankelijke voorwerpen worden niet uitgevoerd.", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "*) Alle variant-afhankelijke voorwerpen worden rechtop gezet.", true);

            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);



            HtmlHelper.AddBoldTekst(divTekst, "Variant definitie.", true);
            HtmlHelper.AddTekst(divTekst, "Varianten worden gedefinieerd als een ");
            AddLinkToSectie(divTekst, "actionstring", enumMetaSectie.ActionStrings);
            HtmlHelper.AddTekst(divTekst, " met de volgende opties:", true);
            // Renders the quick reference of the "VariantDefinitie" actionstring keywords from
            // appInfo. This table is the only part of the section that comes from data instead of
            // fixed text.
            WriteQuickTableActionString(divTekst, "Opties (keywords)", "VariantDefinitie", appInfo);
            
            HtmlHelper.AddTekst(divTekst, "Elk keywoord zorgt dat bij het starten van de applicatie 1 (of meer) vlaggen ingesteld wordt.", true);
            HtmlHelper.AddTekst(divTekst, "Deze vlaggen maken dat functionaliteit in- of uitgeschakeld wordt. (Denk aan spelbellen, eindanimaties, voorwerprotaties, enz.)", true);
            HtmlHelper.AddTekst(divTekst, "Daarnaast kan op deze manier functionaliteit gewijzigd worden. (Denk aan voorkeursdirectory voor plaatjes, orientatie voor stand verticaal vs plat, enz.)", true);


            HtmlHelper.AddLineBreak(divTekst);

            XmlElement divVoorbeeld3 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld3, "Voorbeeld: maak prikkelarm - onverkort");
            // This literal spells out the full expansion of PrikkelArm by hand. If the flags set
            // by that keyword change, this sample has to be updated separately.
            HtmlHelper.VbCode(divVoorbeeld3, "\r\n    <Oefening Variant=\"AchtergrondEffen(true)|BlokBellen(true)|BlokVoorwerpRotaties(true,true)|PlaatjesVoorkeurDir(_prikkelarm)|SkipEindAnimatie(true)\">    \r\n");
            // enumVariantDefinitie.PrikkelArm.ToString() yields the member name "PrikkelArm".
            // Renaming the member changes the displayed keyword here automatically.
            HtmlHelper.VbTekst(divVoorbeeld3, "Dit is de onverkorte schrijfwijze (lees: zonder gebruik keyword " + Lib.Kootjes(enumVariantDefinitie.PrikkelArm.ToString()) + ") van de standaard definitie voor de variant prikkelarm.", true);
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "De keywords van de variant-actionstrings worden van links (eerst) naar rechts (laatst) uitgevoerd.", true);
            HtmlHelper.AddTekst(divTekst, "Latere acties (vlag-settings) kunnen eerdere acties overschrijven.", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Hierdoor kun je d.m.v. ontkenning de applicatie 'deels' prikkelarm maken en specifieke functionaliteit in tact laten.", true);
            HtmlHelper.AddLineBreak(divTekst);

            XmlElement divVoorbeeld4 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld4, "Voorbeeld: maak prikkelarm, behoud eindanimatie");
            // Shows the left-to-right rule just stated. PrikkelArm sets skipping of the end
            // animation first, then SkipEindAnimatie(false) runs later and resets it, so only that
            // one flag differs from the full prikkelarm variant.
            HtmlHelper.VbCode(divVoorbeeld4, "\r\n    <Oefening Variant=\"PrikkelArm(_prikkelarm,true)|SkipEindAnimatie(false)\">    \r\n");
            HtmlHelper.VbTekst(divVoorbeeld4, "Hiermee wordt de prikkelarme variant gedefinieerd, behalve dat de eindanimaties NIET uitgeschakeld worden.", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);



            HtmlHelper.AddBoldTekst(divTekst, "Varianten en voorwerpen.", true);
            HtmlHelper.AddTekst(divTekst, "Varianten kunnen de config-instellingen van een voorwerp overrulen.", true);
            HtmlHelper.AddTekst(divTekst, "Voorbeelden hiervan zijn: rotaties uitschakelen en voorwerpen rechtop zetten (lees: orientatie = 0)", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "In de meeste gevallen zal dit gewenst zijn, in sommige neutraal, en in enkele gevallen ongewenst.", true);
            HtmlHelper.AddTekst(divTekst, "Bijvoorbeeld i.g.v. 4 plaatjes (voorwerpen) die samen een rand om het scherm maken, wil je dat de orientatie nooit verandert.", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "De oplossing voor dit probleem is het voorwerp attribuut: ");
            // Links to the VariantAfhankelijkheid attribute on the "ndVoorwerp" node. It uses the
            // same argument order as the Variant link at the top of the section.
            AddLinkToAttribuut(divTekst, "VariantAfhankelijkheid", "ndVoorwerp", "VariantAfhankelijkheid");
            HtmlHelper.AddTekst(divTekst, ".", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Default is deze vlag: <niet gedefinieerd>.", true);
            HtmlHelper.AddTekst(divTekst, "De status <niet gedefinieerd> wordt geinterpreteerd als 'afhankelijk'.", true);
            HtmlHelper.AddTekst(divTekst, "Dat wil zeggen de voorwerp-instellingen zijn variant-afhankelijk: zij kunnen verschillen van variant tot variant.", true);
            HtmlHelper.AddTekst(divTekst, "Anders gezegd: van een 'afhankelijk' voorwerp kunnen de config-instellingen door een variant-definitie overruled worden.", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Dit gedrag kan - na een handmatige controle - bevestigd worden door door het attribuut te vullen met de waarde: " + Lib.Kootjes("Afhankelijk") + ".", true);
            HtmlHelper.AddTekst(divTekst, "Maar dit gedrag kan ook uitgezet worden. In dat geval moet het attribuut gevuld worden met de waarde: " + Lib.Kootjes("Onafhankelijk") + ".", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Het vullen van de voorwerp-vlag " + Lib.Kootjes("VariantAfhankelijkheid") + " kan ondersteund worden m.b.v. het tool: ");
            // The link target is chosen by enumMetaParTools.Scan, so the visible text "Scan" and
            // the target can be changed independently.
            AddLinkToParagraaf(divTekst, "Scan", enumMetaParTools.Scan);
            HtmlHelper.AddTekst(divTekst, ".", true);
            HtmlHelper.AddLineBreak(divTekst);
            
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddBoldTekst(divTekst, "Varianten en alternatieve plaatjes.", true);
            HtmlHelper.AddTekst(divTekst, "Door een alternatieve voorkeursdirectory te definieren kunnen in de (prikkelarme) variant aangepaste plaatjes gebruikt worden.", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Uitgangspunt hierbij is:", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "1) Het gaat hier om incidentele aanpassingen. D.w.z. beperkt in aantal).", true);
            AddTab(divTekst, 1);
            HtmlHelper.AddTekst(divTekst, "2) De alternatieve directory wordt in de variant defintie gedefinieerd. Verder worden de wijzigingen ALLEEN op file niveau gedefinieerd.", true);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Een alternatieve voorkeurs directory kan ingesteld worden m.b.v. de keywords: ");
            // Both the link text and the keyword name come from enumVariantDefinitie, so they
            // follow any rename of the enum members. The one-but-last argument names the
            // actionstring group the keyword belongs to.
            AddLinkToActionStringKeyWord(divTekst, enumVariantDefinitie.PrikkelArm.ToString(), "VariantDefinitie", enumVariantDefinitie.PrikkelArm.ToString());
            HtmlHelper.AddTekst(divTekst, " en ");
            AddLinkToActionStringKeyWord(divTekst, enumVariantDefinitie.PlaatjesVoorkeurDir.ToString(), "VariantDefinitie", enumVariantDefinitie.PlaatjesVoorkeurDir.ToString());
            HtmlHelper.AddTekst(divTekst, ".", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Als een alternatieve directory gedefinieerd is, dan is de logica alsvolgt: ", true);
            HtmlHelper.AddTekst(divTekst, "1) Van INDIVIDUEEL GEDEFINIEERDE plaatjes wordt eerst gekeken of er een versie is in de alternatieve directory. Zo ja, dan wordt deze gebruikt.", true);
            HtmlHelper.AddTekst(divTekst, "2) Van plaatjes die als GROEP behandeld worden (spelbellen, sprite-animaties, etc.) wordt eerst gekeken of de definierende directory in de alternatieve directory bestaat. Zo ja, dan worden de files hierin gebruikt.", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Let op: in situatie 2) moet de de directory minstens 1 plaatje bevatten om gebruikt te worden.", true);
            HtmlHelper.AddLineBreak(divTekst);


            XmlElement divVoorbeeld5 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld5, "Voorbeeld: WielSpel - andere schijf");
            HtmlHelper.VbCode(divVoorbeeld5, "\r\n    <Oefening Variant=\"PrikkelArm(_prikkelarm, true)\">\r\n");
            HtmlHelper.VbTekst(divVoorbeeld5, "Bij deze instelling wordt een ander schijf-plaatje gebruikt door in de directory:", true);
            // The tab is added to divVoorbeeld5, not divTekst, so the indented path stays inside
            // the example block.
            AddTab(divVoorbeeld5, 1);
            // A verbatim string, so the backslashes are written to the page as single backslashes.
            HtmlHelper.VbTekst(divVoorbeeld5, @"\resources\_prikkelarm\achtergronden\", true);
            HtmlHelper.VbTekst(divVoorbeeld5, "een aangepaste versie te plaatsen.", true);

            // This break goes inside the example block, which separates the closing warning from
            // the path text within the same block.
            HtmlHelper.AddLineBreak(divVoorbeeld5);

            HtmlHelper.VbTekst(divVoorbeeld5, "Let op: de filename van het origineel en de variant moeten hetzelfde zijn!", true);
            // Back to divTekst: these two breaks space the next example from this one, outside the
            // block.
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);


            XmlElement divVoorbeeld6 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld6, "Voorbeeld: Treinspel - locomotief animatie verwijderen.");
            HtmlHelper.VbCode(divVoorbeeld6, "\r\n    <Oefening Variant=\"PrikkelArm(_prikkelarm, true)\">\r\n");
            HtmlHelper.VbTekst(divVoorbeeld6, "Bij deze instelling wordt een eventuele locomotief-animatie (wolkjes, lopende zebra, etc.) verwijderd door in de directory:", true);
            AddTab(divVoorbeeld6, 1);
            HtmlHelper.VbTekst(divVoorbeeld6, @"\resources\_prikkelarm\treinen\", true);
            // This and the next line use verbatim strings only for consistency. They contain no
            // backslashes.
            HtmlHelper.VbTekst(divVoorbeeld6, @"kopieen te maken van de locomotief (sub) directories.(bijv trein1, trein2, trein3, enz.)", true);
            HtmlHelper.VbTekst(divVoorbeeld6, @"uit deze kopieen moeten alle plaatjes OP EEN NA verwijderd worden.", true);
            HtmlHelper.AddLineBreak(divVoorbeeld6);

            HtmlHelper.VbTekst(divVoorbeeld6, "Merk op: de filename van de variant hoeft niet gelijk te (blijven) aan het origineel.", true);
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);



            XmlElement divVoorbeeld7 = HtmlHelper.VbStart(divTekst);
            HtmlHelper.VbTitle(divVoorbeeld7, "Voorbeeld: Plankspel - specifieke belanimaties uitschakelen.");
            // BlokBellen(false) comes after PrikkelArm and so overrides its bell blocking. This is
            // the same override mechanism as the eindanimatie example.
            HtmlHelper.VbCode(divVoorbeeld7, "\r\n    <Oefening Variant=\"PrikkelArm(_prikkelarm, true)|BlokBellen(false)\">\r\n");
            HtmlHelper.VbTekst(divVoorbeeld7, "Bij deze instelling worden belanimaties getoond.", true);
            HtmlHelper.VbTekst(divVoorbeeld7, "Dit kan nodig zijn omdat bijv. bij plankspel bellen functioneel zijn.", true);
            HtmlHelper.VbTekst(divVoorbeeld7, "Specifieke bel-animaties kunnen uitgeschakeld (lees: onzichtbaar) gemaakt worden door in de directory: ", true);
            AddTab(divVoorbeeld7, 1);
            HtmlHelper.VbTekst(divVoorbeeld7, @"\resources\_prikkelarm\", true);
            HtmlHelper.VbTekst(divVoorbeeld7, @"de directory van de belanimatie te maken. Plaats vervolgens in deze directory een (klein) transparant plaatje.", true);
            // This sentence is repeated from the Treinspel example and is added to the Plankspel
            // block as it stands.
            HtmlHelper.VbTekst(divVoorbeeld7, @"uit deze kopieen moeten alle plaatjes OP EEN NA verwijderd worden.", true);
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddBoldTekst(divTekst, "Alternatieve plaatjes en extensie-tolerantie.", true);
            HtmlHelper.AddTekst(divTekst, "Als in de config de naam van een plaatje wordt opgegeven met een verkeerde extensie, dan wordt het plaatje toch gelezen m.b.v. een fallback mechanisme.", true);
            HtmlHelper.AddTekst(divTekst, "Het is mogelijk deze extensie tolerantie ook te activeren bij het gebruik van alternatieve plaatjes in de voorkeurdirectory.", true);

            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddTekst(divTekst, "Deze variant functionaliteit wordt geactiveerd door de 3e parameter van ");
            // Here the keyword names are passed as literal strings, unlike the enum-based links
            // earlier. A rename in enumVariantDefinitie would leave these links pointing at the
            // old names.
            AddLinkToActionStringKeyWord(divTekst, "PrikkelArm", "VariantDefinitie", "PrikkelArm");
            HtmlHelper.AddTekst(divTekst, " of de 2e parameter van ");
            AddLinkToActionStringKeyWord(divTekst, "PlaatjesVoorkeurDir", "VariantDefinitie", "PlaatjesVoorkeurDir");
            HtmlHelper.AddTekst(divTekst, " de waarde 'true' mee te geven.", true);

            HtmlHelper.AddLineBreak(divTekst);

            HtmlHelper.AddTekst(divTekst, "Let op: deze activering vraagt veel extra rekencapaciteit. Daarom ... ", true);
            // WrsStart creates a separate warning block, and only the next sentence is placed in
            // it. The text that follows is appended to divTekst again, after the block.
            XmlElement divWaarschuwing = HtmlHelper.WrsStart(divTekst);
            HtmlHelper.AddTekst(divWaarschuwing, "Gebruik de extensie-tolerantie voor alternatieve plaatjes alleen wanneer dit echt nodig is.");
            
            HtmlHelper.AddTekst(divTekst, "In de meeste gevallen kan hier eenvoudig omheen gewerkt worden door de config.xml te corrigeren.", true);
            HtmlHelper.AddTekst(divTekst, "M.b.v. de ");
            // The link target is selected by enumMetaParTools.Check.
            AddLinkToParagraaf(divTekst, "check functionaliteit", enumMetaParTools.Check);
            HtmlHelper.AddTekst(divTekst, " kunnen onjuiste extensies snel opgespoord worden.", true);

            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);


            HtmlHelper.AddBoldTekst(divTekst, "Varianten en include files.", true);
            HtmlHelper.AddTekst(divTekst, "Zoals de naam " + Lib.Kootjes("PlaatjesVoorkeurDir") + " al zegt, is deze optie alleen bedoeld voor plaatjes.", true);
            HtmlHelper.AddTekst(divTekst, "Hierop is 1 uitzondering gemaakt: include files.", true);

            // AdvStart opens a remark block that holds just one sentence. The lines after it go
            // back into divTekst.
            XmlElement divOpmerking = HtmlHelper.AdvStart(divTekst);
            HtmlHelper.AddTekst(divOpmerking, "Zoals je alternatieve plaatjes kunt definieren, zo kun je ook alternatieve include files definieren.", true);
            
            HtmlHelper.AddTekst(divTekst, "De naam PlaatjesVoorkeurDir is dus een beetje verwarrend: ", true);
            HtmlHelper.AddTekst(divTekst, "In deze directory worden dus zowel de alternatieve plaatjes- als de alternatieve includefiles gezet.", true);


            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);
            HtmlHelper.AddLineBreak(divTekst);
        }
        
        /// <summary>
        /// Writes a version table under parent. The header row gets bgcolor #ADD8E6. Only entries
        /// whose IsSpelSpecifiek equals spelSpecifiek are listed, as one row each, in ascending
        /// Volgnummer. With an empty or fully filtered list, the table has only its header row.
        /// </summary>
        private static void WriteSectieVersie(XmlNode parent, List<MetaVersie> versies, bool spelSpecifiek)
        {
            XmlElement table = HtmlHelper.AddTable(parent);
            XmlElement tr = HtmlHelper.AddTableRow(table);
            tr.SetAttribute("bgcolor", "#ADD8E6");

            HtmlHelper.AddTableCell(tr, "Versie");
            HtmlHelper.AddTableCell(tr, "Datum");
            // The extra column appears only in the general (not game-specific) table. The row loop
            // checks the same condition, so header and data rows always have the same number of
            // cells.
            if (!spelSpecifiek)
            {
                HtmlHelper.AddTableCell(tr, "Spel van wijziging.");
            }
            HtmlHelper.AddTableCell(tr, "Omschrijving");

            // Filtering happens before sorting. OrderBy is stable, so entries with equal
            // Volgnummer keep their list order; for example, Volgnummers 3, 1, 2 come out as rows
            // 1, 2, 3.
            foreach (MetaVersie versie in versies.Where(v=>v.IsSpelSpecifiek == spelSpecifiek).OrderBy(x => x.Volgnummer))
            {
                XmlElement trVersie = HtmlHelper.AddTableRow(table);
                HtmlHelper.AddTableCell(trVersie, versie.Versie);
                HtmlHelper.AddTableCell(trVersie, versie.Datum);
                if (!spelSpecifiek)
                {
                    HtmlHelper.AddTableCell(trVersie, versie.SpelVanWijziging);
                }
                HtmlHelper.AddTableCell(trVersie, versie.Omschrijving);
            }
            // The break is added to parent after the table, not inside it, to space the table from
            // whatever follows.
            HtmlHelper.AddLineBreak(parent);
        }
        /// <summary>
        /// Maps each example to its display title, used as link text in SchrijfVoorbeeldRegel. A
        /// member without a case falls to default and gets an empty string, which would give a link
        /// with no visible text.
        /// </summary>
        private static string GetVoorbeeldTitle(enumMetaVoorbeeld vb)
        {
            switch (vb)
            {
                case enumMetaVoorbeeld.TestXaml: return "Test xaml-code.";
                case enumMetaVoorbeeld.LevelEindeNaXSec: return "Leveleinde na X seconden.";
                case enumMetaVoorbeeld.SaveEnRestoreLevel: return "Knoppen voor 'save level' en 'restore level'.";
                case enumMetaVoorbeeld.AnsichtKaartSchuifSpel: return "Ansichtkaart bij schuifspel.";
                case enumMetaVoorbeeld.PlaatsNaamBord: return "(Plaats)naambord.";
                case enumMetaVoorbeeld.SpelerNaamPlaatje: return "(Speler)naamplaatje.";
                case enumMetaVoorbeeld.StaafDiagrammenKaartSpel: return "Staafdiagrammen bij kaartspel.";
                case enumMetaVoorbeeld.HelpXopRij: return "Helpknop voor spel X (drie, vier, .. ) op een rij.";
                case enumMetaVoorbeeld.HelpKnopVoorwerp: return "Helpknop m.b.v. een animerend voorwerp.";
                case enumMetaVoorbeeld.TijdKlok: return "Tijdklok.";
                case enumMetaVoorbeeld.SluitKnoppen: return "Sluitknoppen.";
                case enumMetaVoorbeeld.AftelKlokViaLayout: return "Aftelklok m.b.v. voorwerp-layout.";
                case enumMetaVoorbeeld.AftelKlokViaSpelTeller: return "Aftelklok m.b.v. een SpelTeller.";
                case enumMetaVoorbeeld.GeluidKnop: return "Geluidknop";
                case enumMetaVoorbeeld.InactivityResetter: return "Inactivity resetter.";
                case enumMetaVoorbeeld.GraaiSpelLevelEinde: return "Leveleinde graaispel met spellbellen voor de winnaar.";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Adds an anchor div for vb and then an example block, returned to the caller for filling.
        /// VbStart is called on div, not on blokVoorbeeld, so the example block is a sibling placed
        /// right after the anchor div rather than nested inside it.
        /// </summary>
        private static XmlElement StartVoorbeeld(XmlElement div, enumMetaVoorbeeld vb)
        {
            XmlElement blokVoorbeeld = HtmlHelper.AddElement(div, "div");

            // The anchor name comes from the enum value, so links made with the same vb land on
            // this spot.
            string anchorName = GetAnchorNameFromVoorbeeld(vb);
            HtmlHelper.AddAncherPoint(blokVoorbeeld, anchorName);

            XmlElement sub = HtmlHelper.VbStart(div);

            return sub;
        }

        /// <summary>
        /// Same anchor as StartVoorbeeld, but without opening an example block. It returns the
        /// anchor div itself, for callers that build the example content another way.
        /// </summary>
        private static XmlElement AddVoorbeeldAnchor(XmlElement div, enumMetaVoorbeeld vb)
        {
            XmlElement blokVoorbeeld = HtmlHelper.AddElement(div, "div");

            string anchorName = GetAnchorNameFromVoorbeeld(vb);
            HtmlHelper.AddAncherPoint(blokVoorbeeld, anchorName);

            return blokVoorbeeld;
        }

        /// <summary>
        /// Writes the list of example links, each at indent depth 1. Only the examples called here
        /// appear, in this order, which is independent of the enum order. A new enumMetaVoorbeeld
        /// member needs its own call here and a case in GetVoorbeeldTitle.
        /// </summary>
        private static void WriteSectieVoorbeelden(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement divTekst = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddLineBreak(divTekst);

            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.AftelKlokViaLayout, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.AftelKlokViaSpelTeller, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.AnsichtKaartSchuifSpel, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.GeluidKnop, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.HelpXopRij, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.HelpKnopVoorwerp, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.InactivityResetter, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.LevelEindeNaXSec, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.GraaiSpelLevelEinde, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.PlaatsNaamBord, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.SaveEnRestoreLevel, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.SluitKnoppen, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.SpelerNaamPlaatje, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.StaafDiagrammenKaartSpel, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.TestXaml, 1);
            SchrijfVoorbeeldRegel(divTekst, enumMetaVoorbeeld.TijdKlok, 1);
        }


        /// <summary>
        /// Writes one indented line: diepte tabs, a link whose text comes from GetVoorbeeldTitle
        /// and whose target is chosen by vb, then a line break.
        /// </summary>
        private static void SchrijfVoorbeeldRegel(XmlElement div, enumMetaVoorbeeld vb, int diepte)
        {
            AddTab(div, diepte);
            AddLinkToVoorbeeld(div, GetVoorbeeldTitle(vb), vb);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes the voorwerp table of contents, one linked line per enumMetaParVoorwerpen member
        /// in Enum.GetValues order, which is ascending underlying value. Every member must have an
        /// entry in _voorwerpTitles, because the lookup uses the indexer.
        /// </summary>
        private static void WriteVoorwerpInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);

            foreach (enumMetaParVoorwerpen paragraaf in Enum.GetValues(typeof(enumMetaParVoorwerpen)))
            {
                // AddTab returns an element, and the link and line break go into that element, not
                // directly into div.
                XmlElement sub = AddTab(div, 3);

                string anchorNaam = GetAnchorParagraaf(paragraaf);
                // The inner parentheses add 1 as a number before concatenation. For value 0 this
                // gives "35.1 <title>". Written as "." + (int)paragraaf + 1, it would concatenate
                // and give "35.01" instead. 35 + "." is already a string, so the rest is string
                // concatenation.
                string titel = 35 + "." + ((int)paragraaf + 1) + " " + _voorwerpTitles[paragraaf];

                // The anchor name comes from GetAnchorParagraaf, the same source
                // StartVoorwerpParagraaf uses for its anchor point, so each contents line jumps to
                // its heading.
                HtmlHelper.AddAncherLink(sub, anchorNaam, titel);
                HtmlHelper.AddLineBreak(sub);
            }
        }

        /// <summary>
        /// Starts one voorwerp paragraph: first an anchor point, then an H3 heading. The number
        /// matches the table of contents, but the heading uses two spaces and a "Voorwerpen: "
        /// prefix; for example, value 2 gives "35.3  Voorwerpen: &lt;title&gt;".
        /// </summary>
        private static void StartVoorwerpParagraaf(XmlNode parent, enumMetaParVoorwerpen paragraaf)
        {
            string anchorNaam = GetAnchorParagraaf(paragraaf);
            string titel = _voorwerpTitles[paragraaf];
            string paragraafNr = 35 + "." + ((int)paragraaf + 1) + "  Voorwerpen: " + titel;

            // The anchor is placed before the heading, so a jump from the table of contents lands
            // at the heading and not below it.
            HtmlHelper.AddAncherPoint(parent, anchorNaam);
            HtmlHelper.AddHeaderTekst(parent, "H3", paragraafNr);
        }
    }
}
