/*
 * Builds parts of an HTML manual as XmlElement trees, each under a parent element the caller
 * passes in. Most section writers follow the same pattern: add a div, write fixed Dutch
 * explanatory text through HtmlHelper, insert cross-links with the AddLinkTo helpers, and then
 * list where the game's config uses one attribute data type. That list comes from
 * LeesAttribsFromDataType, which fills an empty MetaAtribNode list from appInfo.ConfigRoot, and
 * WriteUseLocaties then prints it. Output appears in the order the helpers are called, so
 * reordering calls reorders the manual. The file-system helpers at the end derive paragraph
 * numbers from enum values, and anchors and titles must stay identical between the contents list
 * and the headings.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.Windows;
using System.Windows.Documents;


namespace Obraro
{
    public static partial class DocumentCreator
    {
        #region Sectie attributen expliciet


        #region Hulpfuncties

        /// <summary>
        /// Explains the 1024 x 768 reference plane and its scale factors, then lists the game's
        /// Coordinaat and Size attributes. Every number in the text is a hard-coded string, not
        /// computed, so changing the reference plane or the example screen means editing each line
        /// by hand.
        /// </summary>
        private static void WriteSectieAttScaleHelper(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "Attributen die een coordinaat op het scherm definieren zijn van het datatype: ");
            // The visible label and the enumAttType argument are passed separately, so they must
            // be kept in step when a data type is renamed.
            AddLinkToDataType(div,  "Coordinaat", enumAttType.Coordinaat);
            HtmlHelper.AddTekst(div, ".", true);
           
            HtmlHelper.AddTekst(div, "Attributen die een afmeting op het scherm definieren zijn van het dataype: ");
            AddLinkToDataType(div, "Size", enumAttType.Size);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);



            HtmlHelper.AddTekst(div, "In de config worden componenten gepositioneerd op een referentievlak van 1024 X 768:", true);
            // The header array sets two columns, and each TabValueRij below passes exactly two
            // values to match.
            XmlElement tabOrigineel = HtmlHelper.TabStart(div, new string[] { "Coordinaat", "Positie" });

            HtmlHelper.TabValueRij(tabOrigineel, new string[] { "(0,0)", "hoek links-boven" });
            HtmlHelper.TabValueRij(tabOrigineel, new string[] { "(1024,0)", "hoek rechts-boven" });
            HtmlHelper.TabValueRij(tabOrigineel, new string[] { "(1024,768)", "hoek rechts-onder" });
            HtmlHelper.TabValueRij(tabOrigineel, new string[] { "(0,768)", "hoek links-onder" });
            HtmlHelper.TabValueRij(tabOrigineel, new string[] { "(512,384)", "midden" });


            HtmlHelper.AddTekst(div, "De applicatie doet zelf de omrekening van de coordinaten en afmetingen in dit referentievlak naar schermcoordinaten.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij een scherm van W X H worden daarbij de volgende schaalfactoren gebruikt:  ", true);
            // Three header columns here, so every row of this table passes three values.
            XmlElement tab = HtmlHelper.TabStart(div, new string[] { "Wat", "Schaal Factor", "Berekening" });
            HtmlHelper.TabValueRij(tab, new string[] { "x-coordinaten", "fx", "W / 1024" });
            HtmlHelper.TabValueRij(tab, new string[] { "y-coordinaten", "fy", "H / 768" });
            // Taking the minimum makes sizes scale by the same factor in both directions. For 1920
            // x 1080, fx = 1920 / 1024 = 1.875 and fy = 1080 / 768 = 1.40625, so fs = 1.40625.
            HtmlHelper.TabValueRij(tab, new string[] { "breedtes en lengtes", "fs", "minimum(fx,fy)" });


            HtmlHelper.AddTekst(div, "Merk op:", true);
            HtmlHelper.AddTekst(div, "1) Voor coordinaten geldt:", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "De schaling in de x-richting is NIET gelijk aan de schaling in de y-richting.", true);
            HtmlHelper.AddTekst(div, "2) Voor afmetingen geldt:", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "De schaling in de breedte-richting is WEL gelijk aan de schaling in de hoogte-richting.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Coordinaten worden in de config vaak gedefnieerd m.b.v. een CenterX, CenterY, DeltaX, en DeltaY.", true);
            HtmlHelper.AddTekst(div, "In dat geval wordt de x-coordinaat gesplitst in een CenterX en een DeltaX. De y-coordinaat wordt gesplitst in CenterY en DeltaY.", true);
            HtmlHelper.AddTekst(div, "Het center-deel wordt geschaald via coordinaat-schaling (fx, fy). Het delta-deel wordt geschaald via afmeting-schaling (fs).", true);
            HtmlHelper.AddLineBreak(div);
            
            // Worked case for the second logo in the example below: CenterX 1024 and DeltaX -48 on
            // 1920 x 1080 give x = 1.875 * 1024 + 1.40625 * -48 = 1920 - 67.5 = 1852.5, so the
            // logo sits 67.5 pixels inside the right edge.
            AddTab(div, 2);HtmlHelper.AddTekst(div, "schermcoordinaat =   ( fx * CenterX + fs * DeltaX , fy * CenterY + fs *  DeltaY)", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Op deze manier kan een marge gedefinieerd worden die onafhankelijk van de schermverhouding altijd een constante dikte heeft.", true);
            HtmlHelper.AddLineBreak(div);
        
            XmlElement vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: positionering logo's");

            // Verbatim string: each doubled quote becomes one quote in the output, and the leading
            // and trailing newlines are part of the code block.
            HtmlHelper.AddCode(vb, @"
  <Voorwerp Plaatje=""logo.png"" CenterX=""0"" CenterY=""0"" DeltaX=""48"" DeltaY="" 48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""135"" />
  <Voorwerp Plaatje=""logo.png"" CenterX=""1024"" CenterY=""0"" DeltaX=""-48"" DeltaY="" 48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""225"" />
  <Voorwerp Plaatje=""logo.png"" CenterX=""1024"" CenterY=""768"" DeltaX=""-48"" DeltaY=""-48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""315"" />
  <Voorwerp Plaatje=""logo.png"" CenterX=""0"" CenterY=""768"" DeltaX=""48"" DeltaY=""-48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""45"" />
");
            HtmlHelper.AddTekst(vb, "Voor een scherm van 1920 X 1080 geldt:",true);
            AddTab(vb, 1); HtmlHelper.AddTekst(vb, "fx = 1,875", true);
            AddTab(vb, 1); HtmlHelper.AddTekst(vb, "fy = 1,40625", true);
            AddTab(vb, 1); HtmlHelper.AddTekst(vb, "fs = minimum( fx , fy ) = 1,40625", true);

            HtmlHelper.AddLineBreak(vb);
            // 48 is the DeltaX/DeltaY magnitude used in the example, and 1,40625 is fs for 1920 x
            // 1080. The decimal comma matches the Dutch text around it.
            HtmlHelper.AddTekst(vb, "Dus de hoekpunten liggen 48 * 1,40625 = 67,5 pixels uit de hoek.", true);



            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


       
            // The list starts empty and is filled in place from the whole config tree. If the game
            // has no Coordinaat attributes, WriteUseLocaties receives an empty list and only the
            // heading sentence stays meaningful.
            List<MetaAtribNode> liCoordinaten = new List<MetaAtribNode>();
            LeesAttribsFromDataType(liCoordinaten, appInfo.ConfigRoot, enumAttType.Coordinaat);
            HtmlHelper.AddTekst(div, "Bij het spel " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype " + Lib.Kootjes("Coordinaat")  + ":",true);

            WriteUseLocaties(div, liCoordinaten);
            HtmlHelper.AddLineBreak(div);

            // A separate list is used for Size so the two data types are listed under their own
            // headings and do not mix.
            List<MetaAtribNode> liSizes = new List<MetaAtribNode>();
            LeesAttribsFromDataType(liSizes, appInfo.ConfigRoot, enumAttType.Size);
            HtmlHelper.AddTekst(div, "Bij het spel " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype " + Lib.Kootjes("Size") + ":", true);

            WriteUseLocaties(div, liSizes);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Describes attributes of type SpelBelCode, which call bell animations. It links to where
        /// those animations are defined and lists which config components can act as the caller.
        /// </summary>
        private static void WriteSectieAttSpelBellenCall( XmlElement parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            List<MetaAtribNode> liSpelBelCodes = new List<MetaAtribNode>();
            // The attribute list is collected before any text is written, but it is only output at
            // the end, after the explanation.
            LeesAttribsFromDataType(liSpelBelCodes, appInfo.ConfigRoot, enumAttType.SpelBelCode);


            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, "SpelBelCode", enumAttType.SpelBelCode);
            HtmlHelper.AddTekst(div, " definieren de aanroep van 1 of meer belanimaties.", true);
            // Documents the pipe separator for several animation keys in one attribute value, for
            // example two codes joined as "a|b".
            HtmlHelper.AddTekst(div, "I.g.v. meerdere animaties worden de keys (SpelBelCodes) gescheiden m.b.v. een pipe '|'.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De ");
            // The link to the SpelBellen section and the one to the Scope section let the reader
            // jump from caller to definition. Both rely on those sections existing in the
            // generated document.
            AddLinkToSectie(div, "definitie", enumMetaSectie.SpelBellen);
            HtmlHelper.AddTekst(div, " van de bel animaties wordt op ");
            AddLinkToSectie(div, "sectie- of root-niveau", enumMetaSectie.Scope);
            HtmlHelper.AddTekst(div, " gedefinieerd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Aanroepende component", true);
            HtmlHelper.AddTekst(div, "De xml-node van het attribuut dat de SpelBellen aanroept definieert het aanroepende component.", true);
            HtmlHelper.AddTekst(div, "Vaak is de naam van dit attribuut 'SpelBelCodes' of iets soortgelijks.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De component vanaf waar de SpelBellen aangeroepen worden bepaalt de startplaats.", true);
            HtmlHelper.AddTekst(div, "Voorbeelden van aanroepende componenten zijn: voorwerpen, scoredisplays, tegels, etc.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " kunnen de volgende componenten als aanroepende component gebruikt worden.", true);
            // Each attribute found is presented here as a possible calling component, because the
            // text states that the caller's node determines where the animation starts.
            WriteUseLocaties(div, liSpelBelCodes);
            HtmlHelper.AddLineBreak(div);
        }


        /// <summary>
        /// Same pattern as the bell section, but for SpelTellerBasisID attributes that refer to a
        /// SpelTeller definition.
        /// </summary>
        private static void WriteSectieAttSpelTellerCall(XmlElement parent, MetaAppInfo appInfo)
        {
            List<MetaAtribNode> liTellerBasisIDs = new List<MetaAtribNode>();
            LeesAttribsFromDataType(liTellerBasisIDs, appInfo.ConfigRoot, enumAttType.SpelTellerBasisID);

            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, "SpelTellerBasisID", enumAttType.SpelTellerBasisID);
            HtmlHelper.AddTekst(div, " definieren het gebruik van een ");
            AddLinkToSectie(div, "SpelTeller", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " worden de volgende attributen met verwijzingen naar een SpelTeller gevuld:", true);
            WriteUseLocaties(div, liTellerBasisIDs);
            HtmlHelper.AddLineBreak(div);
        }


        /// <summary>
        /// Public section writer for configurable texts: explains the font-size fallback, shows the
        /// control-character table, then lists every TekstControlValue attribute of the game.
        /// </summary>
        public static void WriteSectieAttTekstControl(XmlElement parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            List<MetaAtribNode> liTekstControl = new List<MetaAtribNode>();
            LeesAttribsFromDataType(liTekstControl, appInfo.ConfigRoot, enumAttType.TekstControlValue);

            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            // The enum member's ToString is used as the link label, so the label follows the enum
            // name automatically.
            AddLinkToDataType(div, enumAttType.TekstControlValue.ToString(), enumAttType.TekstControlValue);
            HtmlHelper.AddTekst(div, " zijn configureerbare teksten.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voor de lettergrootte van de configureerbare teksten wordt de opgegeven size gebruikt. ", true);
            HtmlHelper.AddTekst(div, "Deze size EN de beschikbare ruimte bepaalt de verdeling van de woorden over de regels", true);
            HtmlHelper.AddTekst(div, "Is de beschikbare ruimte te klein, dan wordt de opgegeven size stapsgewijs verkleind, totdat alle tekst past / getoond kan worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Bij het uitvullen van de regels wordt rekening gehouden met de volgende stuurkarakters: ", true);
            // The table is placed between the explanation of line filling and the list of
            // configurable texts, so its position in the output depends on this call order.
            WriteTekstControlTekens(div);



            HtmlHelper.AddTekst(div, "In dit spel zijn de volgende teksten configureerbaar:", true);
            WriteUseLocaties(div, liTekstControl);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Builds a two-column table: a header row made with TabRij/TabHd, then one row per control
        /// character via AddTekstControlTekenRegel. Each row must add exactly two cells to line up
        /// with the two headers.
        /// </summary>
        private static void WriteTekstControlTekens(XmlNode parent)
        {
            XmlElement tab = HtmlHelper.TabStart(parent);
            XmlElement tr = HtmlHelper.TabRij(tab);
            HtmlHelper.TabHd(tr, "Stuur karakter");
            HtmlHelper.TabHd(tr, "Uitleg");

            // "<spatie>" is literal display text standing for a space character, since a real
            // space would not be visible in the table.
            AddTekstControlTekenRegel(tab, "<spatie>", "Na elke spatie kan de regel afgebroken worden.");
            AddTekstControlTekenRegel(tab, "|", "De pipe heeft de betekenis: Hier kan het woord afgebroken worden m.b.v. een koppelteken.");
            // The verbatim string keeps the backslash, so the manual shows the two characters
            // backslash and dollar.
            AddTekstControlTekenRegel(tab, @"\$", "De combinatie backslash dollar-teken forceert een nieuwe regel.");
        }

        /// <summary>
        /// Adds one row with two cells, first the character text and then its explanation. The td
        /// variable is reused for the second cell.
        /// </summary>
        private static void AddTekstControlTekenRegel(XmlNode tabel, string teken, string uitleg)
        {
            XmlElement tr = HtmlHelper.AddTableRow(tabel);

            XmlElement td = HtmlHelper.AddTableCell(tr);
            HtmlHelper.AddTekst(td, teken);
            td = HtmlHelper.AddTableCell(tr);
            HtmlHelper.AddTekst(td, uitleg);
        }


        /// <summary>
        /// Public section writer that only lists the TellerDataPad attributes. The meaning of a
        /// data path is explained separately by WriteSectieDataPad.
        /// </summary>
        public static void WriteSectieAttTellerDataPad(XmlElement parent, MetaAppInfo appInfo)
        {

            XmlElement div = HtmlHelper.AddDiv(parent);

            List<MetaAtribNode> lijstScoreDataPaden = new List<MetaAtribNode>();
            LeesAttribsFromDataType(lijstScoreDataPaden, appInfo.ConfigRoot, enumAttType.TellerDataPad);

            HtmlHelper.AddTekst(div, "In dit spel kunnen op de volgende plaatsen datapaden opgegeven worden:", true);
            WriteUseLocaties(div, lijstScoreDataPaden);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Documents attributes of type XamlBestand. It links to the xaml-control section, shows in
        /// a table where start values are given, and lists the game's XamlBestand attributes.
        /// </summary>
        private static void WriteSectieAttXamlBestand(XmlElement parent, MetaAppInfo appInfo)
        {
            List<MetaAtribNode> liXaml = new List<MetaAtribNode>();
            LeesAttribsFromDataType(liXaml, appInfo.ConfigRoot, enumAttType.XamlBestand);

            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div,  enumAttType.XamlBestand.ToString(), enumAttType.XamlBestand);
            HtmlHelper.AddTekst(div, " verwijzen naar een externe ");
            AddLinkToSectie(div, "xaml-control", enumMetaSectie.XamlFiles);
            HtmlHelper.AddTekst(div, " definitie.", true);


            HtmlHelper.AddTekst(div, "Attributen van dit type moeten gevuld worden met de filenaam van een bestaand '.xaml'-bestand.", true);
           
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Startwaarden: ", true);
            HtmlHelper.AddTekst(div, "Als een xaml-control gevuld wordt m.b.v. startwaarden, dan hangt van het attribuut af, waar deze opgegeven / gegenereerd worden.", true);
            // The start-values table sits between the bold heading and the "Onthoud" reminder.
            SchrijfXamlStartWaardenTabel(div);

            HtmlHelper.AddTekst(div, "Onthoud:", true);
            // Only the one reminder sentence goes into the adv block. The line breaks after it are
            // added to div, so they come after the block, not inside it.
            XmlElement adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, "Startwaarden worden gebruikt om xaml-controls te parameteriseren.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " worden de volgende attributen met verwijzingen naar een XamlBestand gevuld:", true);
            WriteUseLocaties(div, liXaml);
            HtmlHelper.AddLineBreak(div);
        }


        /// <summary>
        /// Two rows, each pairing a paragraph link for the node with an attribute link.
        /// AddLinkToAttribuut gets the label, the node name and the attribute name, in that order.
        /// </summary>
        private static void SchrijfXamlStartWaardenTabel( XmlElement  div)
        {
            XmlElement tab = HtmlHelper.TabStart(div, new string[] { "Node", "Startwaarden" });
            XmlElement tr = HtmlHelper.TabRij( tab);

            XmlElement col = HtmlHelper.TabCol(tr);
            // The paragraph enum differs per row, enumMetaParVoorwerpen here and
            // enumMetaPopUpImageParagraaf below, so each link points into its own chapter.
            AddLinkToParagraaf(col, "Voorwerp", enumMetaParVoorwerpen.Xaml);
            col = HtmlHelper.TabCol(tr);
            AddLinkToAttribuut(col, "XamlStartWaarden", "ndVoorwerp", "XamlStartWaarden");

            tr = HtmlHelper.TabRij(tab);
            col = HtmlHelper.TabCol(tr);
            AddLinkToParagraaf(col, "PopUpImage", enumMetaPopUpImageParagraaf.Componenten);
            col = HtmlHelper.TabCol(tr);
            AddLinkToAttribuut(col, "XamlStartWaarden", "ndPopUpImageXaml", "XamlStartWaarden");
        }
        #endregion

        #endregion
        #region Sectie structuur



        #region Function Write SectieConfigStructure

        /// <summary>
        /// Writes the config structure section: an intro with a link to the configfile paragraph, a
        /// tree of the config drawn from appInfo.ConfigRoot, and then explanations of levels
        /// (herhalingen) and sections.
        /// </summary>
        private static void WriteSectieConfigStructure(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            // structuur tekst
            HtmlHelper.AddTekst (div, "De hoofdstructuur van de " );
            AddLinkToParagraaf(div,  "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, " wordt gevormd door sectie- en herhaling-nodes.", true);



            XmlElement adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, "De hoofdstructuur van de configfile reflecteert de applicatie flow en omgekeerd.");


            HtmlHelper.AddTekst(div, "Deze structuur ziet er zo uit: ", true);
            // schrijf tree
            HtmlHelper.AddLineBreak(div);
            

            MetaConfigNode root = appInfo.ConfigRoot;
            // These node names are handed to the tree writer as the structural nodes, together
            // with the root. The tree starts at level 1 with no parent node passed.
            string[] nonPrintNodes = new string[] { "ndRoot", "ndSectie", "ndHerhalingen", "ndHerhaling" };

            // The tree is drawn directly after the "Deze structuur ziet er zo uit" sentence and
            // its line break, so it appears right under that lead-in.
            DoWriteNodeToStructure(div, root, 1, null, nonPrintNodes);
            HtmlHelper.AddLineBreak(div);

            // herhalingen niveau
            HtmlHelper.AddBoldTekst(div,  "Levels (herhalingen-nodes).", true);
            HtmlHelper.AddTekst(div, "Het spel " + appInfo.WerkNaam+" bestaat uit levels.", true);
            HtmlHelper.AddTekst(div, "Levels worden in de config ");
            // The link targets the ndHerhaling node, while the label says "herhalingen". Label and
            // target are independent strings.
            AddLinkToNode(div, "herhalingen", "ndHerhaling");
            HtmlHelper.AddTekst(div, " genoemd.", true);
            HtmlHelper.AddTekst(div, "Default worden de herhalingen in de volgorde van de config doorlopen.", true);
            HtmlHelper.AddTekst(div, "Na de de laatste herhaling springt de applicatie automatisch terug naar het eerste level.", true);
            HtmlHelper.AddLineBreak(div);



            // sectie niveau
            HtmlHelper.AddBoldTekst(div,  "Secties  en random trekkingen.", true);

            HtmlHelper.AddTekst(div, "Herhalingen zijn gegroepeerd in ");
            // Same label-versus-node-name pattern as above, here linking the word "secties" to
            // ndSectie.
            AddLinkToNode(div,  "secties", "ndSectie");
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddTekst(div, "Binnen een sectie wordt gebruik gemaakt van dezelfde sets tegels, planken, displays, opdrachten, enz.", true);
            HtmlHelper.AddTekst(div, "Voor de variatie wordt iedere herhaling uit deze sets de benodigde subset gekozen.", true);
            HtmlHelper.AddTekst(div, "Deze randomtrekking is zo gedefinieerd dat de verschillende items enerzijds random worden gekozen en anderzijds gelijkmatig over de herhalingen verdeeld worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        #endregion

        #endregion
        #region Sectie FileSystem 

        /// <summary>
        /// Public section writer explaining data paths. The examples show how a path of three
        /// parts, such as gebruik/tijd/tick, maps to the file gebruik.xml, the group tijd and the
        /// code tick.
        /// </summary>
        public static void WriteSectieDataPad(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddTekst(div, "Een datapad beschrijft een unieke locatie in een score file.", true);
            HtmlHelper.AddTekst(div, "Daarom worden datapaden gebruikt voor het schrijven naar en lezen uit score files.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Een datapad is te vergelijken met een filepad of XPath.", true);
            HtmlHelper.AddTekst(div, "Een ketting van sub-paden definieert een locatie.", true);
            HtmlHelper.AddTekst(div, "In geval van een datapad is die locatie, de locatie van een weg te schrijven waarde.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Een datapad bestaat altijd uit 3 sub-paden.", true);
            HtmlHelper.AddTekst(div, "Deze sub-paden zijn gescheiden door forward-slashes.", true);
            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "<filenaam-zonder-extensie>/<groepnaam>/<code>", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Het eerste sub-pad definieert de file.", true);
            HtmlHelper.AddTekst(div, "Het tweede sub-pad definieert de groep waar de waarde onder valt.", true);
            HtmlHelper.AddTekst(div, "Het derde sub-pad definieert de individuele waarde binnen de groep op basis van een unieke (binnen de groep) code.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Merk op: groep en code zijn dus sleutels voor het schrijven en ophalen van waarden uit de score-file.", true);
            HtmlHelper.AddLineBreak(div);




            HtmlHelper.AddBoldTekst(div, "Datapaden en tellers.", true);
            HtmlHelper.AddTekst(div, "Als bij een teller het datapad gevuld wordt, dan wordt iedere tellerwijziging naar die locatie geschreven.", true);

            HtmlHelper.AddLineBreak(div);
            XmlElement adv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(adv, "Voorbeeld: schrijven gespeelde tijd.");
            // The example's DataPad value is what the following sentence breaks down into file,
            // group and code, so the two must be edited together.
            HtmlHelper.VbCode(adv, @"
    <SpelTeller BasisID=""tijd"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" DataPad=""gebruik/tijd/tick"" >
");
            HtmlHelper.AddTekst(adv, "Hier wordt iedere seconde de tijd geschreven naar het bestand gebruik.xml onder de combinatie: groep='tijd' en code='tick'");
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Is een datapad ingesteld, dan worden niet alleen tellerwijzigingen, maar ook veldwijzigingen naar die locatie geschreven.", true);
            HtmlHelper.AddTekst(div, "Bij het schrijven van velden wordt het veldnummer (1-based), automatisch als extra sleutel toegevoegd.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement adv2 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(adv2, "Voorbeeld: laatst gespeelde level.");
            // In the StartWaarde of this example, restore/level/id/1 is the data path plus field
            // number 1. That field number is the 1-based extra key described just above.
            HtmlHelper.VbCode(adv2, @"
    <SpelTeller BasisID=""LaatsteLevel"" Event=""Geen"" DataPad=""restore/level/id"">
        <Veld StartWaarde = ""_{tekst:restore/level/id/1}_"" />
    </SpelTeller >    
");
     
            // The true argument is passed here but not to the matching sentence in the first
            // example.
            HtmlHelper.AddTekst(adv2, "Hier wordt iedere veldwijziging de (nieuwe) waarde naar het bestand restore.xml geschreven onder de combinatie: groep='level' en code='id'",true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);

        }


        #region Function Get File system title

        /// <summary>
        /// Maps each file-system paragraph to its display title with an if-chain. Any enum value
        /// not handled here returns string.Empty, which gives an empty title in both the contents
        /// list and the heading.
        /// </summary>
        private static string GetParTitle(enumMetaParFileSystem  par)
        {
            string ret = string.Empty;

            if (par == enumMetaParFileSystem.Executable)
            {
                ret = "Executable.";
            }
            else if (par == enumMetaParFileSystem.Configfile)
            {
                ret = "Configfile.";
            }
            else if (par == enumMetaParFileSystem.ConfigShortcut)
            {
                ret = "Config shortcut.";
            }
            else if (par == enumMetaParFileSystem.SettingsFile)
            {
                ret = "Settingsfile.";
            }
            else if (par == enumMetaParFileSystem.ResourceFolder)
            {
                ret = "Resource folder.";
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Writes a contents list with one indented link per enumMetaParFileSystem value, in the
        /// order Enum.GetValues returns them. The chapter number is fixed at 1 and the paragraph
        /// number is the enum value plus one, so a member with value 0 is shown as "1.1 ...".
        /// </summary>
        private static void WriteFileSystemInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            foreach (enumMetaParFileSystem par in Enum.GetValues(typeof(enumMetaParFileSystem)))
            {
                // AddTab returns the element the link and line break are written into, so each
                // entry is indented by three steps.
                XmlElement div1 = AddTab(div, 3);
                string anchor = GetAnchorParagraaf(par);
                // This title has to match fullTitle in StartFileSystemParagraaf exactly. Both
                // build it the same way from the enum value and GetParTitle.
                string title = "1." + ((int)par + 1).ToString() + " " + GetParTitle(par);
                HtmlHelper.AddAncherLink(div1, anchor, title);
                HtmlHelper.AddLineBreak(div1);
            }
        }
        /// <summary>
        /// Starts one file-system paragraph. It places the anchor that the contents links from
        /// WriteFileSystemInhoud point to, then an H3 heading with the same numbered title.
        /// </summary>
        private static void StartFileSystemParagraaf(XmlNode parent, enumMetaParFileSystem paragraaf)
        {
            // Both the anchor and the contents link come from GetAnchorParagraaf with the same
            // enum value, which is what makes the links resolve.
            string anchor = GetAnchorParagraaf(paragraaf);
            string title = GetParTitle(paragraaf);
            string fullTitle = "1." + ((int)paragraaf + 1).ToString() + " " + title;

            // The anchor is added before the heading, so following a link lands at the start of
            // the paragraph title.
            HtmlHelper.AddAncherPoint(parent, anchor);

            // schrijf title met bookmark
            HtmlHelper.AddHeaderTekst(parent, "H3", fullTitle);
        }
        #endregion
       
    }


}
