/*
 * Builds three documentation sections as HTML-style XML nodes for a game configuration: button
 * actions (knopacties), layers (lagen) and PopUpImage calls. Each section method appends one div
 * under the given parent and fills it, in call order, with Dutch text, links to other sections,
 * tables and boxed code examples through HtmlHelper and the shared link helpers of
 * DocumentCreator. The configuration is read in two places, both through appInfo.ConfigRoot. The
 * button-action section collects attributes of the action-string type "AppActies", and the
 * PopUpImage section collects attributes of datatype PopUpImageID; both lists are then rendered
 * with WriteUseLocaties. The layer section builds its game-specific table from a caller-supplied
 * list of MetaLaagInfo. WriteKnopActieRegel and WriteTabelLaagSoorten are small row helpers used
 * by these sections.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Windows;


namespace Obraro
{
    // ==========================================================
    // ==========================================================
    // ==========================================================
    public static partial class DocumentCreator
    {
        // ----------------------------------------------------------
        private static void WriteSectieAttKnopActie(XmlNode parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Collected before any output is written, so the "Config locaties" part further down
            // can list every config spot where a button action may be defined.
            // LeesAttribsFromActionString fills this list from the nodes under appInfo.ConfigRoot
            // for the action-string type "AppActies".
            List<MetaAtribNode> knopActieEnums = new List<MetaAtribNode>();
            LeesAttribsFromActionString(knopActieEnums, appInfo.ConfigRoot, "AppActies");

            // Everything this section writes goes into this single div. Output order is therefore
            // exactly the order of the calls below, and moving a call moves its text in the
            // generated document.
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(div);

            // ----------
            HtmlHelper.AddBoldTekst(div, "Inleiding.", true);
            HtmlHelper.AddTekst(div, "Een knopactie, is een reeks opdrachten die uitgevoerd moet worden na het indrukken van een knop (of aanverwante trigger).", true);
            HtmlHelper.AddTekst(div, "Knopacties zijn geimplementeerd als ");
            // The link text and the target are independent: the visible word is "actionstrings",
            // while the target is the ActionStrings section enum. Renaming that section does not
            // change this text.
            AddLinkToSectie(div, "actionstrings", enumMetaSectie.ActionStrings);
            HtmlHelper.AddTekst(div, " van het type ");
            // The same string is passed as the link text and as the action-string name, so a
            // change to the type name has to be made in both arguments.
            AddLinkToActionStringName(div, "AppActies", "AppActies");
            HtmlHelper.AddTekst(div, ".", true);

            // ----------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Config locaties.", true);
            HtmlHelper.AddTekst(div, "Knopacties kunnen op de volgende plekken in de config gedefinieerd worden.", true);
            HtmlHelper.AddLineBreak(div);
            // Renders the attribute list read at the start of the method. The listed locations
            // therefore come from the current config, not from fixed text.
            WriteUseLocaties(div, knopActieEnums);

            // ----------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Voorwerp afhankelijke knopacties.", true);
            HtmlHelper.AddTekst(div, "Knopacties zijn ontwikkeld voor voorwerpen.", true);
            HtmlHelper.AddTekst(div, "In een latere fase zijn ze ook toegepast op andere plekken zoals de PopUpImages.", true);
            HtmlHelper.AddTekst(div, "Er zijn echter knopacties die niet zonder voorwerp kunnen.", true);
            HtmlHelper.AddTekst(div, "Bijvoorbeeld de knopactie die de op het voorwerp gedefinieerde spelbellen start.", true);
            HtmlHelper.AddTekst(div, "Deze kleine set knopacties MAG niet buiten het voorwerp gebruikt worden.", true);

            // ----------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit zijn de voorwerpafhankelijke knopacties:", true);
            // Unlike the hand-written application list further down, this list is driven by
            // VoorwerpDef.cVoorwerpAfhankelijkeKnopActies. Any action added to that collection
            // automatically gets a bullet here, in the collection's order.
            foreach (enumAppActie knopActie in VoorwerpDef.cVoorwerpAfhankelijkeKnopActies)
            {
                // The enum name is used both as the displayed text and as the keyword to link to.
                // Because of this, the output follows any rename of an enumAppActie member without
                // further edits.
                string s = knopActie.ToString();
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "*) ");
                // Links to the keyword s inside the action-string type "AppActies". For example,
                // an entry StartVoorwerpBellen yields a bullet whose text and link keyword are
                // both "StartVoorwerpBellen".
                AddLinkToActionStringKeyWord(div, s, "AppActies", s);
                HtmlHelper.AddTekst(div, ".", true);
            }

            // ----------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Syntax.", true);
            HtmlHelper.AddTekst(div, "De uit te voeren opdrachten worden geschreven als een pipe-delimmited string van commando's.", true);
            HtmlHelper.AddTekst(div, "Zie: ");
            // The link text is built from GetSectieTitel, so it shows the current title of the
            // ActionStrings section prefixed with "hoofdstuk ", rather than a fixed string.
            AddLinkToSectie(div, "hoofdstuk " + GetSectieTitel(enumMetaSectie.ActionStrings), enumMetaSectie.ActionStrings);

            // ----------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            // VbStart returns the container for an example block. The title, code and explanation
            // lines are appended to codeVoorbeeldDiv and not to div, so they stay grouped inside
            // that block.
            XmlElement codeVoorbeeldDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(codeVoorbeeldDiv, "Voorbeeld: knopactie.");
            HtmlHelper.AddTekst(codeVoorbeeldDiv, "Deze knopactie wordt gebruikt om naar het level te springen met het ID dat gelijk is aan de inhoud van het 2e veld van de teller 'flowvar'.", true);
            // The literal is the example action string itself, wrapped in a leading CRLF plus
            // indentation and a trailing CRLF. Its two commands are separated by the pipe, and the
            // first one carries the argument flowvar[2] that the following lines explain.
            HtmlHelper.VbCode(codeVoorbeeldDiv, "\r\n            \"TellerVeldNaarVolgendeHerhalingID(flowvar[2])|VolgendeLevel\"\r\n");
            HtmlHelper.AddTekst(codeVoorbeeldDiv, "Deze knopactie bestaat uit twee commando's of subacties: 'TellerVeldNaarVolgendeHerhalingID' en 'VolgendeLevel'", true);
            HtmlHelper.AddTekst(codeVoorbeeldDiv, "De aanroep van het commando TellerVeldNaarVolgendeHerhalingID wordt 1 parameter waarde meegegeven: flowvar[2]", true);
            HtmlHelper.AddTekst(codeVoorbeeldDiv, "De aanroep van het commando VolgendeLevel wordt geen parameter waarde meegegeven.", true);

            // ----------
            HtmlHelper.AddLineBreak(div);
            // Writing resumes in the outer div, so these breaks and the "Toepassingen" heading
            // fall after the example block, not inside it.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Toepassingen.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties worden gebruikt voor 'GOTO-commando's:", true);
            // From here the applications list is written by hand in themed groups. Each group is a
            // line break, an intro sentence and one WriteKnopActieRegel per action. A new
            // enumAppActie value only appears here if a line is added explicitly.
            WriteKnopActieRegel(div, enumAppActie.EindeLevel, "forceer level-einde.");
            WriteKnopActieRegel(div, enumAppActie.VolgendeLevel, "forceer level-overgang.");
            WriteKnopActieRegel(div, enumAppActie.SluitApp, "forceer applicatie-einde.");
            WriteKnopActieRegel(div, enumAppActie.StartApp, "Start een externe applicatie.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties worden gebruikt voor level-sturing: ", true);
            WriteKnopActieRegel(div, enumAppActie.WijzigMoeilijkheidsGraad, "Wijzig de moeilijkeidsgraad. Dit is een parameter in de bepaling van het volgende level.");
            // This line and the next give the same description for two different actions,
            // VolgendeHerhalingID and TellerVeldNaarVolgendeHerhalingID. Only the link name tells
            // them apart in the output.
            WriteKnopActieRegel(div, enumAppActie.VolgendeHerhalingID, "Stel een 'harde' verwijzing in naar de volgende herhaling.");
            WriteKnopActieRegel(div, enumAppActie.TellerVeldNaarVolgendeHerhalingID, "Stel een 'harde' verwijzing in naar de volgende herhaling.");
            WriteKnopActieRegel(div, enumAppActie.ResetVolgendeHerhalingKeuze, "Maak een eventuele harde verwijzing naar een volgende herhaling ongedaan.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen ingezet worden als trigger: ", true);
            // Trigger group: sound, PopUpImage, bell and animation actions. Several of these are
            // also referred to elsewhere in the document through the same enum values.
            WriteKnopActieRegel(div, enumAppActie.StartGeluid, "Start geluid.");
            WriteKnopActieRegel(div, enumAppActie.StopGeluid, "Stop geluid.");
            WriteKnopActieRegel(div, enumAppActie.SluitAllePopUpImages, "Sluit (voor zo ver mogelijk) ALLE PopUpImages.");
            WriteKnopActieRegel(div, enumAppActie.SluitPopUpImages, "Sluit de PopUpImages met een specifiek ID.");
            WriteKnopActieRegel(div, enumAppActie.StartVoorwerpBellen, "Start bel-animatie.");
            WriteKnopActieRegel(div, enumAppActie.StartVoorwerpPopUpImages, "Start PopUpImage.");
            WriteKnopActieRegel(div, enumAppActie.ToggleVoorwerpPopUpImage, "Start of sluit de aan het voorwerp gekoppelde PopUpImage, die door het opgegeven ID gedefinieerd wordt.");
            WriteKnopActieRegel(div, enumAppActie.StartVoorwerpAnimatie, "Start voorwerp-animatie.");

            HtmlHelper.AddLineBreak(div);
            // The counter value group and the counter field group below are kept as separate lists
            // with their own intro sentences.
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor tellerWAARDE manipulaties:", true);
            WriteKnopActieRegel(div, enumAppActie.ResetTeller, "Initialiseer teller.");
            WriteKnopActieRegel(div, enumAppActie.HoogTellerOp, "Hoog teller op.");
            WriteKnopActieRegel(div, enumAppActie.WijzigTeller, "Wijzig de integer waarde van een teller.");
            WriteKnopActieRegel(div, enumAppActie.WijzigSpelTeller, "Wijzig de integer waarde van een teller uit een (spel)tellerreeks.");
            WriteKnopActieRegel(div, enumAppActie.RandomWaardeToTeller, "Geef de integer waarde van een teller een random waarde.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor tellerVELD manipulaties:", true);
            WriteKnopActieRegel(div, enumAppActie.WijzigTellerVeld, "Wijzg de (tekst) waarde van een teller veld.");
            WriteKnopActieRegel(div, enumAppActie.ToggleWaardeNaarSysteemWaarde, "Vul de systeemwaarde met het juiste veld (toggle waarde = index)");
            WriteKnopActieRegel(div, enumAppActie.HerhalingIDnaarTellerVeld, "Vul het opgegeven tellerveld met het ID van de huidige herhalig.");
            WriteKnopActieRegel(div, enumAppActie.SetTellerVeldVoorVolgendeHerhalingID, "Definieer het tellerveld dat bij de eerstvolgende levelovergang gevuld moet worden met het ID van het nieuwe level.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor systeemwaarde manipulaties:", true);
            WriteKnopActieRegel(div, enumAppActie.TellerVeldNaarSysteemWaarde, "Schrijf de (tekst) waarde van een teller veld naar een systeemwaarde.");
            WriteKnopActieRegel(div, enumAppActie.WijzigSysteemWaarde, "Wijzig een systeemwaarde in de opgegeven waarde.");
            WriteKnopActieRegel(div, enumAppActie.HoogSysteemWaardeOp, "Hoog een systeemwaarde op met de opgegeven waarde.");
            WriteKnopActieRegel(div, enumAppActie.ToggleGeluid, "Zet geluid aan als het uit staat en omgekeerd.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor schrijven naar score files:", true);
            // The score-file group has a single entry, LogDataPad.
            WriteKnopActieRegel(div, enumAppActie.LogDataPad,"Hoog waarde in score file op.");

            // The two closing breaks separate this section from whatever the caller appends next
            // under the same parent.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        // ----------------------------------------------------------
        private static void WriteKnopActieRegel(XmlElement parent, enumAppActie actie, string tekst)
        {
            // Row layout: one tab of indent, a " *) " bullet, a link named after the enum value,
            // then " =  " and the description. For example, EindeLevel with "forceer level-einde."
            // renders as "*) EindeLevel =  forceer level-einde.", keeping the double space after
            // the equals sign.
            AddTab(parent, 1);
            HtmlHelper.AddTekst(parent, " *) ");
            // actie.ToString() serves as the link text and actie itself as the link target. Text
            // and target therefore always name the same action.
            AddLinkToKnopActie(parent, actie.ToString(), actie);
            HtmlHelper.AddTekst(parent, " =  " + tekst, true);
        }

        // ----------------------------------------------------------
        private static void WriteSectieAttLaag(XmlNode parent, List<MetaLaagInfo> lagen, MetaAppInfo appInfo)
        {
            // This section has two tables. The first is a fixed explanation of which components
            // can sit in which layer and what LaagIndex values they use. The second is generated
            // from lagen and shows every layer of this particular game.
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, "LaagIndex", enumAttType.LaagIndex);
            HtmlHelper.AddTekst(div, " worden gebruikt om te definieren welke laag gebruikt moet worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er zijn 4 soorten lagen:");
            // The table of the four layer kinds is written inline, right after the "Er zijn 4
            // soorten lagen:" sentence.
            WriteTabelLaagSoorten(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Merk op: elk type laag kan 1 of meer van de volgende componenten kan bevatten:", true);
            // The component table is built row by row: TabRij opens a row, and each TabCol opens
            // the next cell of that row. Each row must therefore produce exactly three cells, in
            // the order of the header columns.
            XmlElement tabel = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tabel, "Soort component", "LaagIndex", "Uitleg");
            XmlElement rij = HtmlHelper.TabRij(tabel);
            XmlElement col = HtmlHelper.TabCol(rij);
            AddLinkToSectie(col, "Items", enumMetaSectie.SpelTree);

            // TabCol with a string argument creates a cell that already holds that text. The bare
            // TabCol calls create an empty cell that the following AddTekst calls fill.
            col = HtmlHelper.TabCol(rij, "n.v.t.");
            col = HtmlHelper.TabCol(rij);
            HtmlHelper.AddTekst(col, "Dit zijn spelspecifieke componenten.", true);
            HtmlHelper.AddTekst(col, "De laag van een item ligt in 99% van de gevallen vast.", true);
            HtmlHelper.AddTekst(col, "D.w.z. in de applicatie code is vastgelegd in welke laag hij verschijnt.", true);
            HtmlHelper.AddTekst(col, "Deze laag is niet d.m.v. de config beinvloedbaar.", true);
            HtmlHelper.AddTekst(col, "Meestal heeft elk soort item (planken, tegels, etc.) zijn eigen laag.", true);
            HtmlHelper.AddTekst(col, "Waar mogelijk is de laag genoemd naar dit (hoofd) item.", true);
            HtmlHelper.AddTekst(col, "De laag-key is van dit item afgeleid.", true);

            rij = HtmlHelper.TabRij(tabel);
            col = HtmlHelper.TabCol(rij);
            AddLinkToSectie(col, "SpelBellen", enumMetaSectie.SpelBellen);
            // M in the range stands for the number of bell layers. The generated table below
            // numbers these layers 0 and up in list order, matching the ascending numbering
            // described in this row.
            col = HtmlHelper.TabCol(rij, "-1, 0, ... (M-1)");
            col = HtmlHelper.TabCol(rij);
            HtmlHelper.AddTekst(col, "Belanimaties worden altijd getoond in een bellaag.", true);
            HtmlHelper.AddTekst(col, "Elke bellaag heeft zijn eigen index.", true);
            HtmlHelper.AddTekst(col, "De nummering van de bellagen is een ononderbroken reeks die begint bij 0.", true);
            HtmlHelper.AddTekst(col, "Er geldt: hoe hoger de index, hoe hoger de laag.", true);
            HtmlHelper.AddTekst(col, "Let op: de voorwerplagen hebben een eigen, identieke nummering.", true);

            rij = HtmlHelper.TabRij(tabel);
            col = HtmlHelper.TabCol(rij);
            AddLinkToSectie(col, "Voorwerpen", enumMetaSectie.SpelBellen);
            // A third argument is passed to TabCol here. Further text is then appended to the same
            // cell, so one cell lists both the numeric range and the itemlaag-key alternative.
            col = HtmlHelper.TabCol(rij, "-1, 0, ... (N-1)", true);
            HtmlHelper.AddLineBreak(col);
            HtmlHelper.AddTekst(col, "itemlaag-key", true);
            col = HtmlHelper.TabCol(rij);
            HtmlHelper.AddTekst(col, "Voorwerpen worden in principe getoond in een van de voorwerplagen.", true);
            HtmlHelper.AddTekst(col, "In dat geval moet de LaagIndex gevuld worden met de index van de voorwerplaag.", true);
            HtmlHelper.AddTekst(col, "In sommige gevallen, wil je een voorwerp niet boven- of onder- de items, maar 'er tussen'.", true);
            HtmlHelper.AddTekst(col, "In dat geval moet de LaagIndex gevuld worden met de key van de itemlaag van die items.", true);
            HtmlHelper.AddTekst(col, "Als een itemlaag geen key heeft, dan kan het voorwerp niet in die laag geplaatst worden.", true);

            rij = HtmlHelper.TabRij(tabel);
            col = HtmlHelper.TabCol(rij);
            AddLinkToParagraaf(col, "PopUpImages", enumMetaPopUpImageParagraaf.LaagType);
            // PopUpImages accept three forms of LaagIndex in one cell: bell-layer indices,
            // object-layer indices, or an item-layer key. This is why the text goes on to require
            // the extra LaagSoort attribute.
            col = HtmlHelper.TabCol(rij, "-1, 0, ... (M-1), laagsoort = bellaag", true);
            HtmlHelper.AddLineBreak(col);
            HtmlHelper.AddTekst(col, "-1, 0, .. (N-1), laagtype = voorwerplaag", true);
            HtmlHelper.AddLineBreak(col);
            HtmlHelper.AddTekst(col, "itemlaag-key", true);
            col = HtmlHelper.TabCol(rij);
            HtmlHelper.AddTekst(col, "PopUpImages zijn het meest flexibel wat lagen betreft.", true);
            HtmlHelper.AddTekst(col, "Zij kunnen in bellagen, voorwerplagen en itemlagen met key geplaatst worden.", true);
            HtmlHelper.AddTekst(col, "Daarom moet niet alleen de LaagIndex opgegeven worden, maar ook het ");
            // Links to the attribute LaagSoort of node ndPopUpImage, shown under the text
            // "laagtype".
            AddLinkToAttribuut(col, "laagtype", "ndPopUpImage", "LaagSoort");
            HtmlHelper.AddTekst(col, ".", true);
            HtmlHelper.AddTekst(col, "Let op: PopUpImages in een bellaag zijn nooit manipuleerbaar.", true);
            HtmlHelper.AddTekst(col, "In een voorwerp- of itemlaag is de manipuleerbaarheid afhankelijk van properties als CanMove, etc.", true);

            // ------------------------------------------
            HtmlHelper.AddLineBreak(div);
            // The game's WerkNaam from appInfo is put into the sentence, so the table heading
            // names the configured game.
            HtmlHelper.AddTekst(div, "Onderstaande tabel bevat alle lagen in het spel " + appInfo.WerkNaam + ".", true);
            HtmlHelper.AddTekst(div, "Let op: de onderste laag staat bovenaan.", true);
            XmlElement assemblageTabel = HtmlHelper.TabStart(div);
            // The header row is made with TabHd cells, while the data rows below use AddTableRow
            // and AddTableCell. Both produce three columns that must stay aligned: layer,
            // elements, index.
            rij = HtmlHelper.TabRij(assemblageTabel);
            HtmlHelper.TabHd(rij, "Laag:");
            HtmlHelper.TabHd(rij,"Elementen:");
            HtmlHelper.TabHd(rij,"Index:");
            // These are separate running counters for bell layers and object layers. They start at
            // -1 and are incremented before use, so the first layer of each kind gets index 0. For
            // example, lagen ordered bellaag, voorwerplaag, bellaag yields indices 0, 0, 1. The
            // numbering therefore depends entirely on the order of lagen.
            int voorwerpIndex = -1;
            int bellijnIndex = -1;
            foreach (MetaLaagInfo laag in lagen)
            {
                // These are the defaults for any SoortLaag other than the three kinds tested
                // below: the index column shows "X" and the elements column shows "items".
                string laagString = "X";
                string elementenString = "items";
                if (laag.SoortLaag == enumLaagSoort.bellaag)
                {
                    bellijnIndex++;
                    laagString = bellijnIndex.ToString();
                    elementenString = "belanimatie, popup-images";
                }
                else if (laag.SoortLaag == enumLaagSoort.voorwerplaag)
                {
                    voorwerpIndex++;
                    laagString = voorwerpIndex.ToString();
                    elementenString = "voorwerpen, popup-images";
                }
                else if (laag.SoortLaag == enumLaagSoort.combinatielaag)
                {
                    // A combination layer has no numeric index. Its index column shows the layer
                    // name in lower case instead, which is the key form described in the component
                    // table. For example, a LaagNaam of "Planken" shows "planken".
                    laagString = laag.LaagNaam.ToLower();
                    elementenString = "items, voorwerpen, popup-images";
                }

                // Every entry in lagen produces exactly one row, including those that fall back to
                // the defaults. An empty list leaves only the header row.
                XmlElement row = HtmlHelper.AddTableRow(assemblageTabel);
                XmlElement cell = HtmlHelper.AddTableCell(row);
                // The first column always shows LaagNaam unchanged; only the index column
                // lowercases it for combination layers.
                HtmlHelper.AddTekst(cell, laag.LaagNaam);
                XmlElement cell2 = HtmlHelper.AddTableCell(row);
                HtmlHelper.AddTekst(cell2, elementenString);
                XmlElement cell3 = HtmlHelper.AddTableCell(row);
                HtmlHelper.AddTekst(cell3, laagString);
            }

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        // ----------------------------------------------------------
        private static void WriteTabelLaagSoorten(XmlElement div)
        {
            // This is a fixed four-row table, independent of the config. Each TabValueRij call
            // supplies one value per header column, in the order Soort, Control, Elementen.
            XmlElement assemblageTabel = HtmlHelper.TabStart(div);
            XmlElement row = HtmlHelper.TabHeaderRij(assemblageTabel, "Soort", "Control", "Elementen");
            HtmlHelper.TabValueRij(assemblageTabel, "Bellaag.", "Canvas", "Belanimaties, (niet beweegbare) PopUpImages.");
            HtmlHelper.TabValueRij(assemblageTabel, "Voorwerplaag.", "Scatterview", "Voorwerpen en PopUpImages.");
            HtmlHelper.TabValueRij(assemblageTabel, "Itemlaag zonder key.", "Canvas of Scatterview", "Enkel items.");
            HtmlHelper.TabValueRij(assemblageTabel, "Itemlaag met key", "Scatterview", "Items, voorwerpen, en PopUpImages.");
        }

        // ----------------------------------------------------------
        // ----------------------------------------------------------
        private static void WriteSectieAttPopUpImageCall(XmlElement parent, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            // LeesAttribsFromDataType collects every config attribute of datatype PopUpImageID
            // under ConfigRoot. These attributes are the calling components, and they are rendered
            // further down by WriteUseLocaties.
            List<MetaAtribNode> aanroepComponentenConfig = new List<MetaAtribNode>();
            LeesAttribsFromDataType(aanroepComponentenConfig, appInfo.ConfigRoot, enumAttType.PopUpImageID);

            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            // The link text matches the datatype name, but the target is the enumAttType value, so
            // the two are kept in sync by hand.
            AddLinkToDataType(div, "PopUpImageID", enumAttType.PopUpImageID);
            HtmlHelper.AddTekst(div, " definieren de aanroep van 1 of meer PopUpImages.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De ");
            AddLinkToSectie(div, "definitie", enumMetaSectie.PopUpImages);
            HtmlHelper.AddTekst(div, " van de PopUpImages wordt op ");
            AddLinkToSectie(div, "sectie- of root-niveau", enumMetaSectie.Scope);
            HtmlHelper.AddTekst(div, " gemaakt.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // ------------
            HtmlHelper.AddBoldTekst(div, "Aanroepende component", true);
            HtmlHelper.AddTekst(div, "De xml-node van het attribuut dat de PopUpImage aanroept definieert het aanroepende component.", true);
            HtmlHelper.AddTekst(div, "Vaak is de naam van dit attribuut 'PopUpImageIDs' of iets soortgelijks.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "PopUpImages volgen de systematiek van SpelBellen.", true);
            HtmlHelper.AddTekst(div, "De component vanaf waar de PopUpImage aangeroepen wordt bepaalt de startplaats.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voorbeelden van aanroepende componenten zijn: voorwerpen, scoredisplays, tegels, etc.", true);
            HtmlHelper.AddTekst(div, "PopUpImages op hun beurt kunnen op hun beurt weer de aanroepende component van hun kinderen zijn.", true);
            HtmlHelper.AddLineBreak(div);
            // The game name is passed through Lib.Kootjes before being placed in the sentence, the
            // same treatment given to the example values in the code block below.
            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " kunnen aan de volgende componenten als aanroepende component gebruikt worden.", true);
            // Lists the attributes read at the start of the method. The calling components shown
            // therefore reflect the current game's config.
            WriteUseLocaties(div, aanroepComponentenConfig);

            // ------------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Syntax.", true);
            HtmlHelper.AddTekst(div, "Elke aanroep bestaat uit een ID, eventueel gevolgd door een of meer parameterwaarden.", true);
            HtmlHelper.AddTekst(div, "Hierbij verwijst elk ID naar het (unieke) ID van een PopUpImage definitie.", true);
            // The syntax text describes the format of a call: an ID followed by zero or more
            // {value} parameters, with several calls joined by pipes and run left to right.
            HtmlHelper.AddTekst(div, "Verder worden parameterwaarden van elkaar onderscheiden doordat iedere parameter tussen accolades {} geplaatst moet worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De volgorde van de parameterwaarden moet de volgorde van hun ");
            AddLinkToParagraaf(div, "definitie", enumMetaPopUpImageParagraaf.Parameters);
            HtmlHelper.AddTekst(div, " volgen.", true);
            HtmlHelper.AddTekst(div, "Indien de aanroep geen, of minder, parameterwaarden bevat, dan verwacht worden voor de ontbrekende parameterwaarden de default gebruikt.", true);

            // ---------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Aanroepen mogen gecombineerd worden d.m.v. pipes '|'.", true);
            HtmlHelper.AddTekst(div, "Bij meerdere aanroepen, worden deze van links naar rechts uitgevoerd.", true);
            HtmlHelper.AddLineBreak(div);

            // ----------
            XmlElement codeVoorbeeldDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(codeVoorbeeldDiv, "Voorbeeld: aanroep PopUpImage.");
            // The example is an XML element whose PopUpImageIDs attribute holds one call with a
            // single parameter value, shown between a leading and a trailing CRLF.
            HtmlHelper.VbCode(codeVoorbeeldDiv, "\r\n    <Display PopUpImageIDs=\"winaar{0}\" />\r\n");
            // This line and the next explain the example. They pass their literal values through
            // Lib.Kootjes, in the same way as the game name above.
            HtmlHelper.AddTekst(codeVoorbeeldDiv, "Roep de PopUpImage aan met ID=" + Lib.Kootjes("winnaar") + ".", true);
            HtmlHelper.AddTekst(codeVoorbeeldDiv, "Bij de aanroep wordt de parameter-waarde " + Lib.Kootjes("0") + " doorgegeven.", true);

            // ----------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Triggers versus knopacties.", true);

            HtmlHelper.AddTekst(div, "Een PopUpImage-aanroep kan om twee redenen uitgevoerd worden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) De op de definitie gedefinieerde trigger gaat af.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Via een knopacties: ");
            // Both button-action links take their text from the enum value's ToString, so the
            // names in this sentence follow the enum. They are also the same two actions listed in
            // the trigger group of the button-action section.
            AddLinkToKnopActie(div, enumAppActie.StartVoorwerpPopUpImages.ToString(), enumAppActie.StartVoorwerpPopUpImages);
            HtmlHelper.AddTekst(div, " of ");
            AddLinkToKnopActie(div, enumAppActie.ToggleVoorwerpPopUpImage.ToString(), enumAppActie.ToggleVoorwerpPopUpImage);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            // The bold-italic labels "add 1)" and "add 2)" refer back to the two numbered reasons
            // just written. Their explanations must stay in that order.
            HtmlHelper.AddBoldItalicTekst(div, "add 1)", true);
            HtmlHelper.AddTekst(div, "In dit geval definieert het attribuut met de PopUpImage-aanroep wat de aanroepende component is.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "add 2)", true);
            HtmlHelper.AddTekst(div, "In dit geval is de PopUpImage-aanroep een argument in de actionstring knopactie.", true);
            HtmlHelper.AddTekst(div, "De aanroepende component is het voorwerp, de PopUpImage, etc. van de knopactie", true);
            // The two closing breaks end the section before the caller writes further content
            // under the same parent.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
    }
}
