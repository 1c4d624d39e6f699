/*
 * Writes the HTML documentation for game counters, system values, drawing widths and worked
 * counter examples by appending XmlElement nodes under a parent element through HtmlHelper. The
 * table writers read the option lists of one SpelTeller meta node, pairing each entry of Opties
 * with the entry at the same index in OptiesUitleg. The section writers mostly emit fixed
 * explanatory text and XML samples, with links to other sections built by AddLinkToSectie,
 * AddLinkToAttribuut and AddLinkToActionStringName. WriteTellersInhoud and StartTellersParagraaf
 * share GetAnchorParagraaf and the same numbering rule, so each contents link reaches its matching
 * paragraph header.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Windows;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a two-column table (Groep, Omschrijving) listing the options of the GroepNaam
        /// attribute of the given SpelTeller meta node. It writes nothing when the node is null or
        /// has no GroepNaam attribute. Every option gets a row, including empty ones.
        /// </summary>
        static void WriteSpelTellerGroepen(XmlElement parent, MetaConfigNode metaSpelTeller)
        {
            if (metaSpelTeller != null)
            {
                // The attribute is found by exact, case-sensitive name; if more than one attribute
                // has this name, only the first one is used.
                MetaAtribNode metaAstrGroep = metaSpelTeller.Attribs.FirstOrDefault(x => x.AttribuutName == "GroepNaam");

                if (metaAstrGroep != null)
                {
                    // The table and its header row are created only after the attribute is found,
                    // so a missing attribute leaves no empty table in the output.
                    XmlElement tabel = HtmlHelper.TabStart(parent);
                    XmlElement row = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabHd(row, "Groep");
                    HtmlHelper.TabHd(row, "Omschrijving");

                    // n starts at -1 and is incremented at the top of the loop, so the body runs
                    // for n = 0 up to Count - 1. With three options, n takes the values 0, 1 and
                    // 2, and no row is written when there are no options.
                    int n = -1;
                    while (n < metaAstrGroep.Opties.Count() - 1)
                    {
                        n++;
                        // Lib.GetItemFromIndex gets string.Empty as its fallback value, and that
                        // fallback is then replaced by the placeholder on the next line.
                        string entryName = Lib.GetItemFromIndex(metaAstrGroep.Opties, n, string.Empty);

                        // Null or empty group names are shown as "<leeg>" rather than left out, so
                        // the rows stay aligned with the option indexes.
                        entryName = string.IsNullOrEmpty(entryName) ? "<leeg>" : entryName;

                        // The description is taken from the same index n in OptiesUitleg, so the
                        // two lists are expected to be in parallel order. It falls back to
                        // string.Empty, which leaves the description cell blank.
                        string entryDescription = Lib.GetItemFromIndex(metaAstrGroep.OptiesUitleg, n, string.Empty);

                        XmlElement tabelRij = HtmlHelper.TabRij(tabel);
                        XmlElement tabelCel = HtmlHelper.AddTableCell(tabelRij);
                        HtmlHelper.AddTekst(tabelCel, entryName);
                        XmlElement tabelCel2 = HtmlHelper.AddTableCell(tabelRij);
                        HtmlHelper.AddTekst(tabelCel2, entryDescription);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a two-column table (Event, Omschrijving) of the options of the Event attribute of
        /// the given SpelTeller meta node. It writes nothing if the node or the attribute is
        /// missing.
        /// </summary>
        static void WriteSpelTellerEvents(XmlElement parent, MetaConfigNode metaSpelTeller)
        {
            if (metaSpelTeller != null)
            {
                MetaAtribNode metaAstrEvt = metaSpelTeller.Attribs.FirstOrDefault(x => x.AttribuutName == "Event");

                if (metaAstrEvt != null)
                {
                    XmlElement tabel = HtmlHelper.TabStart(parent);
                    XmlElement row = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabHd(row, "Event");
                    HtmlHelper.TabHd(row, "Omschrijving");

                    // The loop uses the same pre-increment pattern as in WriteSpelTellerGroepen,
                    // so it visits indexes 0 through Count - 1.
                    int n = -1;
                    while (n < metaAstrEvt.Opties.Count() - 1)
                    {
                        n++;
                        string entryName = Lib.GetItemFromIndex(metaAstrEvt.Opties, n, string.Empty);
                        // Unlike the group table, options whose name equals the empty string get
                        // no row. The description lookup still uses the original index n, so
                        // skipping a row does not shift which description belongs to later events.
                        if (entryName != string.Empty)
                        {
                            string entryDescription = Lib.GetItemFromIndex(metaAstrEvt.OptiesUitleg, n, string.Empty);

                            XmlElement tabelRij = HtmlHelper.TabRij(tabel);
                            XmlElement tabelCel = HtmlHelper.AddTableCell(tabelRij);
                            HtmlHelper.AddTekst(tabelCel, entryName);
                            XmlElement tabelCel2 = HtmlHelper.AddTableCell(tabelRij);
                            HtmlHelper.AddTekst(tabelCel2, entryDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one row to an existing table, with the attribute name in the first cell and its
        /// value in the second. The caller must create the table first.
        /// </summary>
        public static void AttribuutWaardeNaarTabel(XmlElement tabel, string attribuutNaam, string attribuutValue)
        {
            XmlElement row = HtmlHelper.AddTableRow(tabel);
            HtmlHelper.AddTableCell(row, attribuutNaam);
            HtmlHelper.AddTableCell(row, attribuutValue);
        }
        /// <summary>
        /// Delegates the game explanation section entirely to SpelUitleg.WriteUitleg, which
        /// receives the same parent and app info.
        /// </summary>
        private static void WriteSectieSpelToelichting(XmlElement parent, MetaAppInfo appInfo)
        {
            SpelUitleg.WriteUitleg(parent, appInfo);
        }

        /// <summary>
        /// Writes the configuration-tree section with the generic dressing nodes filtered out. It
        /// places an intro div with a link to the full tree in OverzichtConfigTree, then passes the
        /// config root and a list of node names to skip to DoWriteNodeToStructure.
        /// </summary>
        static void WriteSectieSpelTree(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddTekst(div, "Hieronder staat de configuratie boom met enkel de spelspecifieke elementen.", true);
            HtmlHelper.AddTekst(div, "Alle (spelgenerieke) aankleding zoals: bel-animaties, voorwerpen, tellers, leveleinden, includes, etc. zijn weggelaten.", true);
            HtmlHelper.AddTekst(div, "Zie ");
            AddLinkToSectie(div, "hier", enumMetaSectie.OverzichtConfigTree);
            HtmlHelper.AddTekst(div, " voor de volledige configuratie boom.", true);
            HtmlHelper.AddLineBreak(div);

            MetaConfigNode rootNode = appInfo.ConfigRoot;
            // These names are the node names that DoWriteNodeToStructure receives as nodes to
            // leave out. They match the generic items named in the intro text (sounds, bells,
            // counters, objects, level ends, includes and so on). A name must match exactly to be
            // excluded, so adding a new generic node type to the tree means adding its name here.
            string[] skipNodes = { 
                "ndConst", 
                "ndFontLoader",
                "ndGeluiden",
                "ndInclude",
                "ndInvoerPaden",
                "ndMutatieLog",
                "ndPopUpImage",
                "ndSpelBellen",
                "ndSpelTellers",
                "ndSpelTeller",
                "ndVoorwerp",
                "ndLevelEinden",
                "ndTemplate"
            };

            // The walk starts at depth 0, and the last argument is passed as null.
            DoWriteNodeToStructure(div, rootNode, 0, skipNodes, null);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes the section on system values and system counters. It explains the concept, lists
        /// the known system counter IDs, shows how to read them through a linked SpelTeller (with a
        /// clock example), and ends by linking the two button actions that write system values.
        /// </summary>
        static void WriteSectieSysteemWaarden(XmlNode parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);



            // Only the first SpelTeller meta node is used to build the ID table. If there is none,
            // FirstOrDefault returns null, SchrijfSysteemTellerTabel then writes no table, and the
            // surrounding text is still written.
            List<MetaConfigNode> metaSpelTellerNodes = appInfo.GetNodesFromName("SpelTeller");
            MetaConfigNode metaSpelTellerNode = metaSpelTellerNodes.FirstOrDefault();

            HtmlHelper.AddTekst(div, "In de logica (c# code) van de applicaties worden integers gebruikt die soms ontsloten (moeten) kunnen worden via tellers.", true);
            HtmlHelper.AddTekst(div, "Deze integers worden systeemwaarden genoemd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Voor elk van deze (systeem)waarden worden door de applicatie (ook in c# code) tellers gecreeerd met een (interne) hardcoded tellerID.", true);
            HtmlHelper.AddTekst(div, "Deze intern gecodeerde tellers worden systeemtellers genoemd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Er zijn spelspecifieke en spelgenerieke paren systeemwaarde-systeemteller.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Als je de systeem-teller-ID's kent, dan kun je deze op dezelfde manier gebruiken als voorwerp-tellers. ");
            HtmlHelper.AddColorTekst(div, "Zoals aangegeven: Dit wordt afgeraden!!", "red", true);
            HtmlHelper.AddTekst(div, "Het geadviseerde alternatief is speltellers te gebruiken die gekoppeld zijn aan de systeemteller. (zie ook verderop in dit hoofdstuk)", true);
            HtmlHelper.AddLineBreak(div);

            // The application's WerkNaam is put into the sentence that introduces the table of
            // system counters.
            HtmlHelper.AddTekst(div, "Het " + appInfo.WerkNaam + " kent de volgende systeem-tellers: ", true);
            HtmlHelper.AddLineBreak(div);

            // The table is built from the option list of the SysteemTeller attribute, so its rows
            // follow that attribute's options and descriptions.
            SchrijfSysteemTellerTabel(div, metaSpelTellerNode);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddTekst(div, "Op systeemwaarden kunnen twee acties uitgevoerd worden: ", true);
            
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Lezen.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Schrijven.", true);

            HtmlHelper.AddTekst(div, "Beiden gebeurt via ");
            AddLinkToSectie(div, "speltellers", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(div, ". Maar wel op twee heel verschillende wijzen!!", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddTekst(div, "Zowel voor lezen als schrijven moet een spelteller gedefinieerd worden die gekoppeld is aan de systeemteller van de te lezen/schrijven systeemwaarde.", true);

            HtmlHelper.AddTekst(div, "Om een spelteller te koppelen moet het attribuut ");
            AddLinkToAttribuut(div, "Event", "ndSpelTeller", "Event");
            // Lib.Kootjes is applied to the literal option name SysteemTeller before it is placed
            // in the sentence.
            HtmlHelper.AddTekst(div, " gevuld worden met de optie: " + Lib.Kootjes("SysteemTeller") + ".", true);

            HtmlHelper.AddTekst(div, "Verder moet het attribuut ");
            AddLinkToAttribuut(div, "SysteemTeller", "ndSpelTeller", "SysteemTeller");
            HtmlHelper.AddTekst(div, " gevuld worden met het ID van de systeemteller die bij de systeemwaarde hoort.", true);
            HtmlHelper.AddLineBreak(div);
            
            HtmlHelper.AddBoldTekst(div, "LEZEN systeemtellers.", true);
            HtmlHelper.AddTekst(div, "Speltellers die gekoppeld zijn aan een systeemteller worden dus gevoed door deze systeemteller.", true);
            HtmlHelper.AddTekst(div, "Deze spelteller is dus gekoppeld - maar niet noodzakelijkerwijze gelijk! - aan de systeemwaarde.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er geldt:", true);
            HtmlHelper.AddTekst(div, "*) Wordt de systeemteller opgehoogd, wordt de gekoppelde spelteller opgehoogd.", true);
            HtmlHelper.AddTekst(div, "*) Krijgt de systeemteller een nieuwe waarde, dan krijgt de gekoppelde spelteller een nieuwe waarde.", true);
            HtmlHelper.AddLineBreak(div);
            
            HtmlHelper.AddTekst(div, "Let op: wijzigt de spelteller, dan wijzigt de gekoppelde systeemteller niet!", true);
            HtmlHelper.AddTekst(div, "Systeemteller en spelteller kunnen dus uiteen lopen. En igv van ophogen van de systeemteller wijzigen beiden wel, maar blijven waarden ongelijk.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "In onderstaand voorbeeld wordt de spelteller 'speelduur' gedefinieerd.", true);
            HtmlHelper.AddTekst(div, "Deze spelteller wordt gekoppeld aan de systeemteller 'TijdverstrekenInSec'.", true);
            HtmlHelper.AddLineBreak(div);

            // StartVoorbeeld is called with the TijdKlok example id. The braced block after it
            // only limits the scope of vb; everything written inside goes into the element that
            // StartVoorbeeld returns.
            XmlElement vbStart = StartVoorbeeld(div, enumMetaVoorbeeld.TijdKlok);
            {
                XmlElement vb = vbStart;
                HtmlHelper.VbTitle(vb, "Voorbeeld: Tijdklok");
                HtmlHelper.AddLineBreak(vb);
                
                HtmlHelper.AddBoldItalicTekst(vb, "Teller.", true);

                HtmlHelper.AddTekst(vb, "Dit is de definitie van de teller 'speelduur' die getoond wordt:", true);
                // The sample SpelTeller links BasisID speelduur to a system counter through
                // Event="SysteemTeller" plus a SysteemTeller attribute. These are the same two
                // attributes that the text above links to in the ndSpelTeller documentation.
                string xmlTeller =
@"
    <SpelTeller BasisID=""speelduur"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" />
";
                HtmlHelper.VbCode(vb, xmlTeller);


                HtmlHelper.AddBoldItalicTekst(vb, "Xaml-file.", true);

                HtmlHelper.AddTekst(vb, "Voor het tonen van de tijd wordt de xaml-file 'tellerdisplay.xaml' gebruikt.", true);
                HtmlHelper.AddTekst(vb, "Dit is de xaml-code met commentaar commando's:", true);
                // This verbatim string is written into the example exactly as shown, including the
                // UPDATE comment commands. Its ReplaceStartValue uses index 0, which matches the
                // single XamlStartWaarden value ("speelduur") in the Voorwerp sample further down.
                string xamlfile =
@"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--
        Bij het gebruik van deze xamlfile moet 1 startwaarde opgegeven worden: 
        De naam (id) van de teller die getoond moet worden.  
    -->
    <!--UPDATE
     ReplaceStartValue($tellerid$|0)
            ReplaceTeller($tellerwaarde$|$tellerid$)
            SetPropValue(label|Text|$tellerwaarde$)
    /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""120"" Height=""80"">
      <Grid>
        <Image x:Name=""ctrl01"" Width=""120"" Height=""80"" />
        <Grid Width=""124"" Height=""64"" Background=""#60000000""></Grid>
        <Border BorderBrush=""#404040"" BorderThickness=""1"" CornerRadius=""8"">
          <TextBlock x:Name=""label"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""Red"" FontFamily=""Courier New"" FontSize=""60"" FontWeight=""Bold"" TextAlignment=""Center"" />
        </Border>
      </Grid>
    </Canvas>
";
                HtmlHelper.VbCode(vb, xamlfile);
                HtmlHelper.AddTekst(vb, "Merk op: Omdat via startwaarden aan deze xaml-file de naam van de te tonen teller doorgegeven moet worden, is deze voor iedere teller te gebruiken.", true);
                HtmlHelper.AddLineBreak(vb);

                HtmlHelper.AddBoldItalicTekst(vb, "Voorwerp.", true);
                HtmlHelper.AddTekst(vb, "Dit is de voorwerpdefinitie die de klok toont:", true);
                string xmlVoorwerp =
@"
    <Voorwerp XamlControlFile=""tellerdisplay.xaml"" XamlStartWaarden=""speelduur"" CenterX=""512"" CenterY=""768"" DeltaX ="""" DeltaY =""-40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0""/>
";
                HtmlHelper.VbCode(vb, xmlVoorwerp);




            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);



            // The write part only describes the two AppActies button actions and links to them; no
            // table or example is generated for writing.
            HtmlHelper.AddBoldTekst(div, "SCHRIJVEN/WIJZIGEN systeemtellers.", true);
            HtmlHelper.AddTekst(div, "Systeemwaarden wijzigen NIET door de gekoppelde spelteller te wijzigen.", true);
            HtmlHelper.AddTekst(div, "De systeemteller wijzigen door een tellerwijziging via zijn systeem-tellerID geeft ook niet in alle gevallen het verwachtte resultaat.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Voor het schrijven/wijzigen van systeemwaarden (en de bijbehorende systeemteller + gekoppelde speltellers) zijn de volgende knop-acties:", true);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToActionStringName(div, "WijzigSysteemWaarde", "AppActies");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToActionStringName(div, "TellerVeldNaarSysteemWaarde", "AppActies");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);




        }

        /// <summary>
        /// Writes a table of the system counter IDs and their explanations, taken from the
        /// SysteemTeller attribute of the given SpelTeller meta node. It writes nothing if the node
        /// or attribute is missing.
        /// </summary>
        private static void SchrijfSysteemTellerTabel(XmlElement parent, MetaConfigNode metaSpelTeller)
        {
            if (metaSpelTeller != null)
            {
                MetaAtribNode attrNode = metaSpelTeller.GetAttribuut("SysteemTeller");

                if (attrNode != null)
                {
                    // AddTable is given the column titles directly, unlike the TabStart/TabHd
                    // sequence used in the two table methods above.
                    XmlElement tabel = HtmlHelper.AddTable(parent, "Teller ID", "Toelichting");

                    int n = -1;
                    // The loop covers indexes 0 through Count - 1. Opties is read with the
                    // indexer, so it has to be an indexable collection, and every index in this
                    // range is valid for it.
                    while (n < attrNode.Opties.Count() - 1)
                    {
                        n++;
                        string entryName = attrNode.Opties[n];
                        // The description is guarded by a bounds check on OptiesUitleg. For
                        // example, with 3 options and 2 descriptions, at n = 2 the test 2 <= 1 is
                        // false and the description becomes string.Empty, so no out-of-range read
                        // happens.
                        string entryDescription = n <= attrNode.OptiesUitleg.Count() - 1 ? attrNode.OptiesUitleg[n] : string.Empty;

                        // Null or empty IDs are skipped. Their descriptions are still read by
                        // index, so later rows keep their own explanations.
                        if (!string.IsNullOrEmpty(entryName))
                        {
                            HtmlHelper.AddTableRow(tabel, entryName, entryDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the static section on reference screen coordinates (1024 x 768) and on the chosen
        /// drawing width used for sub-components. It ends with a highlighted block that advises
        /// against changing the drawing width.
        /// </summary>
        private static void WriteTekenBreedte(XmlNode parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddBoldItalicTekst(div, "Scherm coordinaten en afmetingen.", true);

            HtmlHelper.AddTekst(div, "Voor het tekenen van Tegels, Planken, Voorwerpen, PopUpImages, etc. wordt in de config het volgende gedefinieerd:", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Plaats, of coordinaten op een scherm van 1024 X 768.", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Afmetingen, of lengte en hoogte op een scherm van 1024 X 768.", true);

            HtmlHelper.AddTekst(div, "De applicatie rekent deze referentiewaarden om op basis van de schermresolutie.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Interne coordinaten en afmetingen.", true);
            HtmlHelper.AddTekst(div, "Sommige componenten, bijv planken in het plankspel en PopUpImages, bestaan uit configureerbare sub-componenten.", true);
            HtmlHelper.AddTekst(div, "Voor de definitie van de afmetingen en positie van sub-componenten wordt dezelfde systematiek gevolgd als voor de de definitie van ");
            AddLinkToSectie(div, "schermcoordinaten", enumMetaSectie.ScaleHelper);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
        
            HtmlHelper.AddTekst(div, "Voor het tekenen moet in de gedefinieerd het volgende worden: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Plaats, of coordinaten op een referentie vlak met een 'gekozen' tekenbreedte.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Afmetingen, of lengte en hoogte op basis van een referentie vlak met een 'gekozen' tekenbreedte.", true);
            HtmlHelper.AddLineBreak(div);
            
            HtmlHelper.AddTekst(div, "Merk op: componenten worden in de breedte-richting en de hoogte-richting altijd gelijk geschaald. Anders zou vervorming optreden.", true);
            HtmlHelper.AddTekst(div, "Daarom doet de tekenhoogte er niet toe. Deze volgt namelijk uit de tekenbreedte en de verhoudingen van de container / basisplaatje.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Keuze tekenbreedte.", true);
            HtmlHelper.AddTekst(div, "Het is belangrijk dat de tekenbreedte vooraf gekozen wordt, en daarna niet meer gewijzigd wordt.", true);
            HtmlHelper.AddTekst(div, "Alle tekenbreedtes hebben een default. Vaak is deze 400 of 100. Het advies is om deze NIET te wijzigen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Wijzig de tekenbreedte alleen als dat echt niet anders kan: ", true);
            HtmlHelper.AddTekst(div, "Als je midden in het configuratie proces de tekenbreedte wijzigt, moet je namelijk alle reeds vastgestelde afmetingen en posities opnieuw nalopen!!!", true);
            HtmlHelper.AddLineBreak(div);

            // WrsStart returns a separate warning element, and the next three text lines go into
            // it rather than into div.
            XmlElement wsr = HtmlHelper.WrsStart(div);
            HtmlHelper.AddTekst(wsr, "Wijzig de tekenbreedte alleen als dit echt noodzakelijk is.", true);
            HtmlHelper.AddLineBreak(wsr);
            HtmlHelper.AddTekst(wsr, "Als je niet kunt uitleggen, waarom het wijzigen van de tekenbreedte onvermijdelijk is doe dit dan niet.", true);
            HtmlHelper.AddTekst(wsr, "In 99% van de gevallen is er dan een betere oplossing!");
            // This final line break goes into div after the warning block, not inside it.
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes two fixed worked cases comparing ways to show a count or end a level: a system
        /// counter used directly, a SpelTeller linked to a system counter, and a SpelTeller driven
        /// by an event. Each solution is placed in its own VbStart block with a title and an XML
        /// sample, and the titles mark which option is advised against and which is preferred.
        /// </summary>
        public static void WriteSectieTellerCases(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "CASE 1:  Verschillenspel, gevonden verschillen.", true);

            HtmlHelper.AddTekst(div, "In het verschillenspel worden de gevonden verschillen bijgehouden door de systeemteller: 'Gedaan'.", true);
            HtmlHelper.AddTekst(div, "Sinds versie 4.0 is er het teller-event: 'VerschilGevonden'.", true);
            HtmlHelper.AddTekst(div, "Het aantal te vinden verschillen kan nu alsvolgt getoond worden: ", true);
            HtmlHelper.AddLineBreak(div);


            XmlElement vb11 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb11, "Oplossing 1, systeemteller op voorwerp gebruiken. (AFGERADEN)");

            // The sample puts the system counter ID Gedaan straight into TellerSoort on the
            // Voorwerp, which is the approach the title marks as advised against.
            string xml11 =
@"
    <Voorwerp Plaatje=""trans.png"" TellerSoort=""Gedaan"" IsTeller=""true"" TellerPrefix=""a"" PlaatjesDir=""Aanwijzing"" CenterX=""512"" CenterY=""768"" DeltaX=""0"" DeltaY=""-84"" Breedte=""160"" Hoogte=""160"" Orientatie=""0"" Opacity=""0.875"" Omlooptijd=""0"" LaagIndex=""0"" />
";
            HtmlHelper.AddCode(vb11, xml11);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);




            XmlElement vb12 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb12, "Oplossing 2, spelteller koppelen aan systeemteller.");



            // The Voorwerp uses TellerSoort gd, which is the BasisID of the SpelTeller defined in
            // the line above it, so the object shows the linked counter instead of the system
            // counter.
            string xml12 =
@"
    <SpelTeller BasisID=""gd"" Event=""SysteemTeller"" SysteemTeller=""Gedaan"" />
    <Voorwerp Plaatje=""trans.png"" TellerSoort=""gd"" IsTeller=""true"" TellerPrefix=""a"" PlaatjesDir=""Aanwijzing"" CenterX=""512"" CenterY=""768"" DeltaX=""0"" DeltaY=""-84"" Breedte=""160"" Hoogte=""160"" Orientatie=""0"" Opacity=""0.875"" Omlooptijd=""0"" LaagIndex=""0""  />
";
            HtmlHelper.AddCode(vb12, xml12);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            XmlElement vb13 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb13, "Oplossing 3, spelteller baseren op event. (VOORKEUR)");
            string xml13 =
@"
    <SpelTeller BasisID=""gd"" Event=""VerschilGevonden"" />
    <Voorwerp Plaatje=""trans.png"" TellerSoort=""gd"" IsTeller=""true"" TellerPrefix=""a"" PlaatjesDir=""Aanwijzing"" CenterX=""512"" CenterY=""768"" DeltaX=""0"" DeltaY=""-84"" Breedte=""160"" Hoogte=""160"" Orientatie=""0"" Opacity=""0.875"" Omlooptijd=""0"" LaagIndex=""0""  />
";
            HtmlHelper.VbCode(vb13, xml13);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldTekst(div, "CASE 2:  Graaispel (pletspel variant), leveleinde.", true);
            HtmlHelper.AddTekst(div, "In het graaispel is een (1-based) systeemteller: 'SpelerScore1', 'SpelerScore2', enz.", true);
            HtmlHelper.AddTekst(div, "Sinds versie 4.0 is er het teller-event: 'Score'.", true);
            HtmlHelper.AddTekst(div, "Voor de 2-speler variant kan het leveleinde nu alsvolgt gedefinieerd worden:", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vb21 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb21, "Oplossing 1, systeemtellers op voorwerpen gebruiken. (AFGERADEN)");

            string xml21 =
@"
    <Voorwerp TellerSoort=""SpelerScore1"" TellerMax=""7"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />
    <Voorwerp TellerSoort=""SpelerScore2"" TellerMax=""7"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />
";
            HtmlHelper.VbCode(vb21, xml21);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);




            XmlElement vb22 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb22, "Oplossing 2a, een spelteller gekoppeld aan de systeemteller op voorwerpen gebruiken.");

            // With GroepNaam="Speler", the samples refer to sscore0 and sscore1, meaning the
            // BasisID followed by a 0-based index. The system counters named in the case text are
            // 1-based (SpelerScore1, SpelerScore2).
            string xml22 =
@"
    <SpelTeller BasisID=""sscore"" Event=""SysteemTeller"" SysteemTeller=""SpelerScore"" GroepNaam=""Speler""/>
    <Voorwerp TellerSoort=""sscore0"" TellerMax=""7"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />
    <Voorwerp TellerSoort=""sscore1"" TellerMax=""7"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />    
";
            HtmlHelper.VbCode(vb22, xml22);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);



            XmlElement vb23 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb23, "Oplossing 2b, een spelteller getriggerd door het score-event op voorwerpen gebruiken.");

            string xml23 =
@"
    <SpelTeller BasisID=""sscore"" Event=""Score"" GroepNaam=""Speler""/>
    <Voorwerp TellerSoort=""sscore0"" TellerMax=""7"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />
    <Voorwerp TellerSoort=""sscore1"" TellerMax=""7"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />    
";
            HtmlHelper.VbCode(vb23, xml23);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);




            XmlElement vb24 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb24, "Oplossing 3, Leveleinde definitie gebaseerd op spelteller. (Voorkeur)");
            
            // This sample ends the level by referring to the SpelTeller BasisID sscore with
            // GrensWaarde 7 inside LevelEinden, so it needs no Voorwerp with a button trigger.
            string xml24 =
@"
    <SpelTeller BasisID=""sscore"" Event=""Score"" GroepNaam=""Speler""/>
    <LevelEinden>
        <LevelEinde SpelTellerBasisID=""sscore"" GrensWaarde=""7""/>
    </LevelEinden>   
";
            HtmlHelper.VbCode(vb24, xml24);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            
        }

        /// <summary>
        /// Writes the contents list for the counter paragraphs, with one indented anchor link for
        /// each value of enumMetaParTellers, in the order Enum.GetValues returns them.
        /// </summary>
        static void WriteTellersInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            foreach (enumMetaParTellers paragraaf in Enum.GetValues(typeof(enumMetaParTellers)))
            {
                // AddTab returns the element that holds the link and its line break, so each entry
                // sits at indent level 3 in its own container.
                XmlElement ps2 = AddTab(div, 3);
                // The anchor name comes from GetAnchorParagraaf, the same call
                // StartTellersParagraaf uses to place the target, so each link points to its
                // matching paragraph.
                string paTitle = GetAnchorParagraaf(paragraaf);
                // Because int + string concatenates, the chapter number 38 turns into the text
                // "38.". The paragraph number is the enum's integer value plus 1: a member with
                // value 0 becomes "38.1 Tellers: " followed by the member name. The same rule in
                // StartTellersParagraaf keeps the contents list and the headers numbered alike.
                string subTitle = 38 + "." + ((int)paragraaf + 1) + " Tellers: " + paragraaf.ToString();

                HtmlHelper.AddAncherLink(ps2, paTitle, subTitle);
                HtmlHelper.AddLineBreak(ps2);
            }



        }

        /// <summary>
        /// Opens one counter paragraph by placing the anchor point and then an H3 header that shows
        /// the number and the enum member name.
        /// </summary>
        static void StartTellersParagraaf(XmlNode parent, enumMetaParTellers paragraaf)
        {
            string paTitle = GetAnchorParagraaf(paragraaf);
            string subTitle = "Tellers: " + paragraaf.ToString();

            // The number is built the same way as in WriteTellersInhoud. For example, a member
            // with value 2 gets the header "38.3 Tellers: " followed by the member name.
            string hst1 = 38 + "." + ((int)paragraaf + 1) + " " + subTitle;

            // The anchor point is added before the header, so following the contents link goes to
            // the spot just above the heading.
            HtmlHelper.AddAncherPoint(parent, paTitle);
            HtmlHelper.AddHeaderTekst(parent, "H3", hst1);
        }
    }
}
