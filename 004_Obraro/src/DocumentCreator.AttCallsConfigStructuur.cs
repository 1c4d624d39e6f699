/*
 * Builds the Dutch reference pages that explain several kinds of config attributes, plus the
 * overall layout of the config file, as an HTML-like XML tree. Most section writers follow the
 * same path. They gather every attribute of one enumAttType from appInfo.ConfigRoot into a fresh
 * list with LeesAttribsFromDataType, append fixed explanatory text with cross-links to data types,
 * sections, paragraphs, nodes and button actions, and end with WriteUseLocaties to show where this
 * game uses those attributes. The only shared state is the element passed in. Content shows up in
 * exactly the order of the HtmlHelper calls, so moving a call moves that text on the page. Three
 * helpers build the tables that the section writers embed.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the PopUpImage-call section into a new div under parent. It covers the calling
        /// component, the call syntax with an example, and the two ways a call is triggered. The
        /// attribute list is gathered first but is only rendered halfway down, after the text that
        /// introduces it.
        /// </summary>
        private static void WriteSectieAttPopUpImageCall(XmlElement parent, MetaAppInfo appInfo)
        {
            var separator = HtmlHelper.AddDiv(parent);

            var list = new List<MetaAtribNode>();
            // Fills list with every attribute of type PopUpImageID found under the config root.
            // The list is new for each section, so sections never share results.
            LeesAttribsFromDataType(list, appInfo.ConfigRoot, enumAttType.PopUpImageID);

            // A call without the trailing true argument leaves the sentence open so that the link
            // that follows sits on the same line. The closing text fragment then passes true.
            HtmlHelper.AddTekst(separator, "Attributen van het datatype ");
            AddLinkToDataType(separator, "PopUpImageID", enumAttType.PopUpImageID);
            HtmlHelper.AddTekst(separator, " definieren de aanroep van 1 of meer PopUpImages.", true);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddTekst(separator, "De ");
            // Links to the PopUpImages definition section and then to the Scope section, because
            // the definitions may live at section or root level.
            AddLinkToSectie(separator, "definitie", enumMetaSectie.PopUpImages);
            HtmlHelper.AddTekst(separator, " van de PopUpImages wordt op ");
            AddLinkToSectie(separator, "sectie- of root-niveau", enumMetaSectie.Scope);
            HtmlHelper.AddTekst(separator, " gemaakt.", true);
            HtmlHelper.AddLineBreak(separator);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddBoldTekst(separator, "Aanroepende component", true);
            HtmlHelper.AddTekst(separator, "De xml-node van het attribuut dat de PopUpImage aanroept definieert het aanroepende component.", true);
            HtmlHelper.AddTekst(separator, "Vaak is de naam van dit attribuut 'PopUpImageIDs' of iets soortgelijks.", true);
            HtmlHelper.AddLineBreak(separator);
            HtmlHelper.AddTekst(separator, "PopUpImages volgen de systematiek van SpelBellen.", true);
            HtmlHelper.AddTekst(separator, "De component vanaf waar de PopUpImage aangeroepen wordt bepaalt de startplaats.", true);
            HtmlHelper.AddLineBreak(separator);
            HtmlHelper.AddTekst(separator, "Voorbeelden van aanroepende componenten zijn: "
                          + "voorwerpen, scoredisplays, tegels, etc.", true);
            HtmlHelper.AddTekst(separator, "PopUpImages op hun beurt kunnen op hun beurt weer de aanroepende component van hun kinderen zijn.", true);
            HtmlHelper.AddLineBreak(separator);
            // The game's working name is passed through Lib.Kootjes before it is put into the
            // sentence. The same pattern is used for quoted values in the example text further
            // down.
            HtmlHelper.AddTekst(separator, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam)
                          + " kunnen aan de volgende componenten als aanroepende component gebruikt worden.", true);
            // Renders the attributes collected at the top of the method. Keep the introducing
            // sentence above this call so the list follows its heading.
            WriteUseLocaties(separator, list);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddBoldTekst(separator, "Syntax.", true);
            HtmlHelper.AddTekst(separator, "Elke aanroep bestaat uit een ID, eventueel gevolgd door een of meer parameterwaarden.", true);
            HtmlHelper.AddTekst(separator, "Hierbij verwijst elk ID naar het (unieke) ID van een PopUpImage definitie.", true);
            HtmlHelper.AddTekst(separator, "Verder worden parameterwaarden van elkaar onderscheiden doordat iedere parameter tussen accolades {} geplaatst moet worden.", true);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddTekst(separator, "De volgorde van de parameterwaarden moet de volgorde van hun ");
            // Points the reader at the Parameters paragraph of the PopUpImage documentation, whose
            // order the call's braced values must follow.
            AddLinkToParagraaf(separator, "definitie", enumMetaPopUpImageParagraaf.Parameters);
            HtmlHelper.AddTekst(separator, " volgen.", true);
            HtmlHelper.AddTekst(separator, "Indien de aanroep geen, of minder, parameterwaarden bevat, dan verwacht worden "
                         + "voor de ontbrekende parameterwaarden de default gebruikt.", true);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddTekst(separator, "Aanroepen mogen gecombineerd worden d.m.v. pipes '|'.", true);
            HtmlHelper.AddTekst(separator, "Bij meerdere aanroepen, worden deze van links naar rechts uitgevoerd.", true);
            HtmlHelper.AddLineBreak(separator);

            // Opens an example block. Text added to vb lands inside the block, while the later
            // line breaks added to separator land after it.
            var vb = HtmlHelper.VbStart(separator);
            HtmlHelper.VbTitle(vb, "Voorbeeld: aanroep PopUpImage.");
            // The verbatim string holds one attribute whose value is an ID followed by a single
            // braced parameter. The doubled quotes become single quotes inside the @-string.
            const string attWindow = @"
    <Display PopUpImageIDs=""winaar{0}"" />
";
            HtmlHelper.VbCode(vb, attWindow);

            HtmlHelper.AddTekst(vb, "Roep de PopUpImage aan met ID=" + Lib.Kootjes("winnaar") + ".", true);
            HtmlHelper.AddTekst(vb, "Bij de aanroep wordt de parameter-waarde " + Lib.Kootjes("0")
                         + " doorgegeven.", true);
            HtmlHelper.AddLineBreak(separator);
            HtmlHelper.AddLineBreak(separator);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddBoldTekst(separator, "Triggers versus knopacties.", true);
            HtmlHelper.AddTekst(separator, "Een PopUpImage-aanroep kan om twee redenen uitgevoerd worden.", true);
            // AddTab indents each numbered reason one step. The text "add 1)" and "add 2)" further
            // down refer back to these two numbers.
            AddTab(separator, 1);
            HtmlHelper.AddTekst(separator, "1) De op de definitie gedefinieerde trigger gaat af.", true);
            AddTab(separator, 1);
            HtmlHelper.AddTekst(separator, "2) Via een knopacties: ");
            // The visible link text comes from the enum member's ToString, so renaming
            // StartVoorwerpPopUpImages or ToggleVoorwerpPopUpImage changes the wording on the
            // page.
            AddLinkToKnopActie(separator, enumAppActie.StartVoorwerpPopUpImages.ToString(), enumAppActie.StartVoorwerpPopUpImages);
            HtmlHelper.AddTekst(separator, " of ");
            AddLinkToKnopActie(separator, enumAppActie.ToggleVoorwerpPopUpImage.ToString(), enumAppActie.ToggleVoorwerpPopUpImage);
            HtmlHelper.AddTekst(separator, ".", true);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddBoldItalicTekst(separator, "add 1)", true);
            HtmlHelper.AddTekst(separator, "In dit geval definieert het attribuut met de PopUpImage-aanroep wat de "
                    + "aanroepende component is.", true);
            HtmlHelper.AddLineBreak(separator);

            HtmlHelper.AddBoldItalicTekst(separator, "add 2)", true);
            HtmlHelper.AddTekst(separator, "In dit geval is de PopUpImage-aanroep een argument in de actionstring knopactie.", true);
            HtmlHelper.AddTekst(separator, "De aanroepende component is het voorwerp, de PopUpImage, etc. van de knopactie", true);
            HtmlHelper.AddLineBreak(separator);
            HtmlHelper.AddLineBreak(separator);
        }

        /// <summary>
        /// Explains how coordinates and sizes on a 1024 x 768 reference plane are scaled to the
        /// real screen. It ends with two separate attribute lists, one for Coordinaat and one for
        /// Size.
        /// </summary>
        private static void WriteSectieAttScaleHelper(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "Attributen die een coordinaat op het scherm definieren zijn van het datatype: ");
            AddLinkToDataType(div, "Coordinaat", enumAttType.Coordinaat);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Attributen die een afmeting op het scherm definieren zijn van het dataype: ");
            AddLinkToDataType(div, "Size", enumAttType.Size);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "In de config worden componenten gepositioneerd op een referentievlak van 1024 X 768:", true);
            // Five rows give the four corners and the centre of the reference plane. The centre
            // (512,384) is half of 1024 and 768.
            var tabel1 = HtmlHelper.TabStart(div, "Coordinaat", "Positie");
            HtmlHelper.TabValueRij(tabel1, "(0,0)", "hoek links-boven");
            HtmlHelper.TabValueRij(tabel1, "(1024,0)", "hoek rechts-boven");
            HtmlHelper.TabValueRij(tabel1, "(1024,768)", "hoek rechts-onder");
            HtmlHelper.TabValueRij(tabel1, "(0,768)", "hoek links-onder");
            HtmlHelper.TabValueRij(tabel1, "(512,384)", "midden");
            HtmlHelper.AddTekst(div, "De applicatie doet zelf de omrekening van de coordinaten en afmetingen in dit referentievlak naar schermcoordinaten.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij een scherm van W X H worden daarbij de volgende schaalfactoren gebruikt:  ", true);
            // Three-column table of the scale factors. Sizes use the smaller of fx and fy, so
            // width and height scale equally and keep their aspect ratio.
            var tabel2 = HtmlHelper.TabStart(div, "Wat", "Schaal Factor", "Berekening");
            HtmlHelper.TabValueRij(tabel2, "x-coordinaten", "fx", "W / 1024");
            HtmlHelper.TabValueRij(tabel2, "y-coordinaten", "fy", "H / 768");
            HtmlHelper.TabValueRij(tabel2, "breedtes en lengtes", "fs", "minimum(fx,fy)");
            HtmlHelper.AddTekst(div, "Merk op:", true);
            HtmlHelper.AddTekst(div, "1) Voor coordinaten geldt:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "De schaling in de x-richting is NIET gelijk aan de schaling in de y-richting.", true);
            HtmlHelper.AddTekst(div, "2) Voor afmetingen geldt:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "De schaling in de breedte-richting is WEL gelijk aan de schaling in de hoogte-richting.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Coordinaten worden in de config vaak gedefnieerd m.b.v. een CenterX, CenterY, DeltaX, en DeltaY.", true);
            HtmlHelper.AddTekst(div, "In dat geval wordt de x-coordinaat gesplitst in een CenterX en een DeltaX. De y-coordinaat wordt gesplitst in CenterY en DeltaY.", true);
            HtmlHelper.AddTekst(div, "Het center-deel wordt geschaald via coordinaat-schaling (fx, fy). Het delta-deel wordt geschaald via afmeting-schaling (fs).", true);
            HtmlHelper.AddLineBreak(div);
            AddTab(div, 2);
            // Center parts scale with the per-axis factors and delta parts scale with fs. Two tabs
            // indent the formula beneath the paragraph.
            HtmlHelper.AddTekst(div, "schermcoordinaat =   ( fx * CenterX + fs * DeltaX , fy * CenterY + fs *  DeltaY)", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Op deze manier kan een marge gedefinieerd worden die onafhankelijk van de schermverhouding altijd een constante dikte heeft.", true);
            HtmlHelper.AddLineBreak(div);

            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: positionering logo's");
            // Four logos anchored at the four reference corners. Each has a delta of plus or minus
            // 48 that points inward, so the sign of each delta follows its corner: 0 gets +48 and
            // 1024 or 768 gets -48.
            const string logos = @"
  <Voorwerp Plaatje=""logo.png"" CenterX=""0"" CenterY=""0"" DeltaX=""48"" DeltaY="" 48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""135"" />
  <Voorwerp Plaatje=""logo.png"" CenterX=""1024"" CenterY=""0"" DeltaX=""-48"" DeltaY="" 48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""225"" />
  <Voorwerp Plaatje=""logo.png"" CenterX=""1024"" CenterY=""768"" DeltaX=""-48"" DeltaY=""-48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""315"" />
  <Voorwerp Plaatje=""logo.png"" CenterX=""0"" CenterY=""768"" DeltaX=""48"" DeltaY=""-48"" Breedte=""60"" Hoogte=""24"" Opacity=""0.5"" LaagIndex=""0"" Orientatie=""45"" />
";
            // Unlike the PopUpImage example, which uses VbCode, this block adds its code with
            // AddCode.
            HtmlHelper.AddCode(vb, logos);

            // Worked numbers come from the table above: fx = 1920 / 1024 = 1.875, fy = 1080 / 768
            // = 1.40625, and fs = min = 1.40625. The top-left logo then lands at (1.875*0 +
            // 1.40625*48, 1.40625*0 + 1.40625*48) = (67.5, 67.5). The top-right logo lands at
            // (1920 - 67.5, 67.5) = (1852.5, 67.5).
            HtmlHelper.AddTekst(vb, "Voor een scherm van 1920 X 1080 geldt:", true);
            AddTab(vb, 1);
            HtmlHelper.AddTekst(vb, "fx = 1,875", true);
            AddTab(vb, 1);
            HtmlHelper.AddTekst(vb, "fy = 1,40625", true);
            AddTab(vb, 1);
            HtmlHelper.AddTekst(vb, "fs = minimum( fx , fy ) = 1,40625", true);
            HtmlHelper.AddLineBreak(vb);
            HtmlHelper.AddTekst(vb, "Dus de hoekpunten liggen 48 * 1,40625 = 67,5 pixels uit de hoek.", true);
            // From here on, output goes back to div, after the example block.
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            var list1 = new List<MetaAtribNode>();
            // Coordinaat attributes are gathered into their own list, so the two listings below
            // stay apart.
            LeesAttribsFromDataType(list1, appInfo.ConfigRoot, enumAttType.Coordinaat);

            HtmlHelper.AddTekst(div, "Bij het spel " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype "
                          + Lib.Kootjes("Coordinaat") + ":", true);
            WriteUseLocaties(div, list1);
            HtmlHelper.AddLineBreak(div);

            var list2 = new List<MetaAtribNode>();
            // Size attributes are read separately and rendered under their own sentence.
            LeesAttribsFromDataType(list2, appInfo.ConfigRoot, enumAttType.Size);

            HtmlHelper.AddTekst(div, "Bij het spel " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype "
                          + Lib.Kootjes("Size") + ":", true);
            WriteUseLocaties(div, list2);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes the SpelBellen-call section. It states that several SpelBelCodes are separated by
        /// pipes and where the bell animations are defined, then lists the calling components found
        /// in this game's config.
        /// </summary>
        private static void WriteSectieAttSpelBellenCall(XmlElement parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);

            var list = new List<MetaAtribNode>();
            LeesAttribsFromDataType(list, appInfo.ConfigRoot, enumAttType.SpelBelCode);

            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, "SpelBelCode", enumAttType.SpelBelCode);
            HtmlHelper.AddTekst(div, " definieren de aanroep van 1 of meer belanimaties.", true);
            HtmlHelper.AddTekst(div, "I.g.v. meerdere animaties worden de keys (SpelBelCodes) gescheiden m.b.v. een pipe '|'.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De ");
            AddLinkToSectie(div, "definitie", enumMetaSectie.SpelBellen);
            HtmlHelper.AddTekst(div, " van de bel animaties wordt op ");
            // The same Scope section link as in the PopUpImage section, because bell animations
            // are also defined at section or root level.
            AddLinkToSectie(div, "sectie- of root-niveau", enumMetaSectie.Scope);
            HtmlHelper.AddTekst(div, " gedefinieerd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Aanroepende component", true);
            HtmlHelper.AddTekst(div, "De xml-node van het attribuut dat de SpelBellen aanroept definieert het aanroepende component.", true);
            HtmlHelper.AddTekst(div, "Vaak is de naam van dit attribuut 'SpelBelCodes' of iets soortgelijks.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De component vanaf waar de SpelBellen aangeroepen worden bepaalt de startplaats.", true);
            HtmlHelper.AddTekst(div, "Voorbeelden van aanroepende componenten zijn: "
                    + "voorwerpen, scoredisplays, tegels, etc.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam)
                          + " kunnen de volgende componenten als aanroepende component gebruikt worden.", true);
            // Lists the attributes of type SpelBelCode collected at the start of the method.
            WriteUseLocaties(div, list);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes a short section on SpelTellerBasisID attributes. It links the data type and the
        /// SpelTellers section, then lists the attributes that hold a counter reference.
        /// </summary>
        private static void WriteSectieAttSpelTellerCall(XmlElement parent, MetaAppInfo appInfo)
        {
            var list = new List<MetaAtribNode>();
            // The list is filled before the div exists. Only its later use in WriteUseLocaties
            // puts anything on the page.
            LeesAttribsFromDataType(list, appInfo.ConfigRoot, enumAttType.SpelTellerBasisID);

            var div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, "SpelTellerBasisID", enumAttType.SpelTellerBasisID);
            HtmlHelper.AddTekst(div, " definieren het gebruik van een ");
            AddLinkToSectie(div, "SpelTeller", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam)
                          + " worden de volgende attributen met verwijzingen naar een SpelTeller gevuld:", true);
            WriteUseLocaties(div, list);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes the configurable-text section for TekstControlValue attributes. It covers the
        /// font-size rule, a table of control characters and the list of configurable texts.
        /// </summary>
        public static void WriteSectieAttTekstControl(XmlElement parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);

            var list = new List<MetaAtribNode>();
            LeesAttribsFromDataType(list, appInfo.ConfigRoot, enumAttType.TekstControlValue);

            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            // The link text is the enum member's own name, obtained through ToString.
            AddLinkToDataType(div, enumAttType.TekstControlValue.ToString(), enumAttType.TekstControlValue);
            HtmlHelper.AddTekst(div, " zijn configureerbare teksten.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Voor de lettergrootte van de configureerbare teksten wordt de opgegeven size gebruikt. ", true);
            HtmlHelper.AddTekst(div, "Deze size EN de beschikbare ruimte bepaalt de verdeling van de woorden over de regels", true);
            // Describes the fitting rule: start from the configured size and shrink it step by
            // step until all the text fits the available space.
            HtmlHelper.AddTekst(div, "Is de beschikbare ruimte te klein, dan wordt de opgegeven size stapsgewijs verkleind, totdat alle tekst past / getoond kan worden.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij het uitvullen van de regels wordt rekening gehouden met de volgende stuurkarakters: ", true);
            // The control-character table sits between the explanation and the list of texts.
            WriteTekstControlTekens(div);

            HtmlHelper.AddTekst(div, "In dit spel zijn de volgende teksten configureerbaar:", true);
            WriteUseLocaties(div, list);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Builds the control-character table. A header row is added first through TabRij and
        /// TabHd, then one row per character through AddTekstControlTekenRegel.
        /// </summary>
        private static void WriteTekstControlTekens(XmlNode parent)
        {
            var tabel = HtmlHelper.TabStart(parent);

            var tr = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(tr, "Stuur karakter");
            HtmlHelper.TabHd(tr, "Uitleg");

            // Rows appear in this order: space, pipe, then backslash-dollar. The space is shown as
            // the placeholder text "<spatie>", because a bare space would not be visible in a
            // cell.
            AddTekstControlTekenRegel(tabel, "<spatie>", "Na elke spatie kan de regel afgebroken worden.");
            AddTekstControlTekenRegel(tabel, "|", "De pipe heeft de betekenis: Hier kan het woord afgebroken worden m.b.v. een koppelteken.");
            // The verbatim string keeps the backslash literal, so the cell shows the two
            // characters backslash and dollar.
            AddTekstControlTekenRegel(tabel, @"\$", "De combinatie backslash dollar-teken forceert een nieuwe regel.");
        }

        /// <summary>
        /// Appends one row with two cells, the character and its explanation. Both are added as
        /// plain text.
        /// </summary>
        private static void AddTekstControlTekenRegel(XmlNode tabel, string teken, string uitleg)
        {
            var tr = HtmlHelper.AddTableRow(tabel);

            var tc1 = HtmlHelper.AddTableCell(tr);
            HtmlHelper.AddTekst(tc1, teken);

            var tc2 = HtmlHelper.AddTableCell(tr);
            HtmlHelper.AddTekst(tc2, uitleg);
        }

        /// <summary>
        /// Writes only the list of places where TellerDataPad attributes occur, with no
        /// introductory text about the data type.
        /// </summary>
        public static void WriteSectieAttTellerDataPad(XmlElement parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);

            var list = new List<MetaAtribNode>();
            LeesAttribsFromDataType(list, appInfo.ConfigRoot, enumAttType.TellerDataPad);

            HtmlHelper.AddTekst(div, "In dit spel kunnen op de volgende plaatsen datapaden opgegeven worden:", true);
            WriteUseLocaties(div, list);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Writes the XamlBestand section. It explains that these attributes name an existing .xaml
        /// file, shows where the start values for each node come from, and lists the XamlBestand
        /// attributes in this game.
        /// </summary>
        private static void WriteSectieAttXamlBestand(XmlElement parent, MetaAppInfo appInfo)
        {
            var list = new List<MetaAtribNode>();
            LeesAttribsFromDataType(list, appInfo.ConfigRoot, enumAttType.XamlBestand);

            var div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, enumAttType.XamlBestand.ToString(), enumAttType.XamlBestand);
            HtmlHelper.AddTekst(div, " verwijzen naar een externe ");
            // Links to the XamlFiles section, which holds the external xaml-control definitions.
            AddLinkToSectie(div, "xaml-control", enumMetaSectie.XamlFiles);
            HtmlHelper.AddTekst(div, " definitie.", true);
            HtmlHelper.AddTekst(div, "Attributen van dit type moeten gevuld worden met de filenaam van een bestaand '.xaml'-bestand.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Startwaarden: ", true);
            HtmlHelper.AddTekst(div, "Als een xaml-control gevuld wordt m.b.v. startwaarden, dan hangt van het attribuut af, "
                          + "waar deze opgegeven / gegenereerd worden.", true);

            // The table is placed right after the start-value sentence and before the advice
            // block.
            SchrijfXamlStartWaardenTabel(div);

            HtmlHelper.AddTekst(div, "Onthoud:", true);
            // The advice block holds the reminder text. The line breaks that follow are added to
            // div, so they come after the block.
            var advies = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(advies, "Startwaarden worden gebruikt om xaml-controls te parameteriseren.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam)
                          + " worden de volgende attributen met verwijzingen naar een XamlBestand gevuld:", true);
            WriteUseLocaties(div, list);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Builds a two-row table. Each row links a node's paragraph to the XamlStartWaarden
        /// attribute of that node: ndVoorwerp for Voorwerp and ndPopUpImageXaml for PopUpImage.
        /// </summary>
        private static void SchrijfXamlStartWaardenTabel(XmlElement div)
        {
            var table = HtmlHelper.TabStart(div, "Node", "Startwaarden");

            var tr = HtmlHelper.TabRij(table);
            var td = HtmlHelper.TabCol(tr);
            AddLinkToParagraaf(td, "Voorwerp", enumMetaParVoorwerpen.Xaml);
            td = HtmlHelper.TabCol(tr);
            // AddLinkToAttribuut gets the link text, the node name and the attribute name. The
            // text and the attribute name are the same here.
            AddLinkToAttribuut(td, "XamlStartWaarden", "ndVoorwerp", "XamlStartWaarden");

            tr = HtmlHelper.TabRij(table);
            td = HtmlHelper.TabCol(tr);
            AddLinkToParagraaf(td, "PopUpImage", enumMetaPopUpImageParagraaf.Componenten);
            td = HtmlHelper.TabCol(tr);
            AddLinkToAttribuut(td, "XamlStartWaarden", "ndPopUpImageXaml", "XamlStartWaarden");
        }

        /// <summary>
        /// Describes the main layout of the config file. It shows the node structure taken from the
        /// config root, then explains levels (herhalingen) and sections with their random draws.
        /// </summary>
        private static void WriteSectieConfigStructure(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "De hoofdstructuur van de ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, " wordt gevormd door sectie- en herhaling-nodes.", true);

            var advies = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(advies, "De hoofdstructuur van de configfile reflecteert de applicatie flow en omgekeerd.");

            HtmlHelper.AddTekst(div, "Deze structuur ziet er zo uit: ", true);
            HtmlHelper.AddLineBreak(div);

            // The structure output starts at level 1 from appInfo.ConfigRoot with a null fourth
            // argument. The knoop array names the four node kinds that the text calls section and
            // repetition nodes: ndRoot, ndSectie, ndHerhalingen and ndHerhaling.
            const int level = 1;
            var node = appInfo.ConfigRoot;
            var knoop = new[] { "ndRoot", "ndSectie", "ndHerhalingen", "ndHerhaling" };
            DoWriteNodeToStructure(div, node, level, null, knoop);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Levels (herhalingen-nodes).", true);
            HtmlHelper.AddTekst(div, "Het spel " + appInfo.WerkNaam + " bestaat uit levels.", true);
            HtmlHelper.AddTekst(div, "Levels worden in de config ");
            // The link text is "herhalingen", but the target is the node ndHerhaling.
            AddLinkToNode(div, "herhalingen", "ndHerhaling");
            HtmlHelper.AddTekst(div, " genoemd.", true);
            // States the run order: repetitions follow config order and wrap back to the first
            // level after the last one.
            HtmlHelper.AddTekst(div, "Default worden de herhalingen in de volgorde van de config doorlopen.", true);
            HtmlHelper.AddTekst(div, "Na de de laatste herhaling springt de applicatie automatisch terug naar het eerste level.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Secties  en random trekkingen.", true);
            HtmlHelper.AddTekst(div, "Herhalingen zijn gegroepeerd in ");
            AddLinkToNode(div, "secties", "ndSectie");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Binnen een sectie wordt gebruik gemaakt van dezelfde sets tegels, planken, displays, opdrachten, enz.", true);
            HtmlHelper.AddTekst(div, "Voor de variatie wordt iedere herhaling uit deze sets de benodigde subset gekozen.", true);
            // The concatenated string explains that the draw is random and is also spread evenly
            // over the repetitions.
            HtmlHelper.AddTekst(div, "Deze randomtrekking is zo gedefinieerd dat de verschillende items enerzijds random worden gekozen en anderzijds "
                    + "gelijkmatig over de herhalingen verdeeld worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
    }
}
