/*
 * Builds sections of an HTML help document in Dutch by appending divs, text runs, tables, links
 * and example blocks under a given XmlNode through HtmlHelper. Each writer creates its own div or
 * table under the parent and fills it strictly top to bottom, so the order of calls is the order
 * of the rendered page. Cross-references come from the shared helpers AddLinkToAttribuut,
 * AddLinkToSectie and AddLinkToParagraaf, and AddTab supplies indentation. The sections covered
 * are the ranking list, the resource directories, the config scopes, the score commands and two
 * small PopUpImage tables. No state is kept between calls; every method writes only into the node
 * it is given.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a table comparing the two layer kinds a PopUpImage can be placed in, with one row
        /// per kind and four columns (kind, control, advantage, disadvantage). TabCol returns the
        /// cell it creates, and a following AddTekst on that cell adds a second sentence inside the
        /// same column instead of starting a new one.
        /// </summary>
        private static void SchrijfPopUpImageLaagTabel(XmlNode div)
        {
            // TabStart creates the table under div, and every row below is attached to this table
            // object.
            var tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, "Laagsoort", "Control", "Voordeel", "Nadeel");

            // First row, for the bubble layer. Its advantage cell gets an extra sentence through
            // the col returned by TabCol.
            var row = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(row, "Bellaag");
            HtmlHelper.TabCol(row, "Viewbox in een Canvas");
            var col = HtmlHelper.TabCol(row, "PopUpImages van dit type belasten het systeem niet zwaar.", true);
            HtmlHelper.AddTekst(col, "Hier kunnen er dus veel van aangemaakt worden.", true);
            col = HtmlHelper.TabCol(row, "Manipulatie (slepen, roteren, schalen) NIET mogelijk.", true);

            // Second row, for the object layer. Here the extra sentence goes into the disadvantage
            // cell, so col is taken from the fourth TabCol call.
            row = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(row, "Voorwerplaag");
            HtmlHelper.TabCol(row, "MISANOR in Scatterview");
            col = HtmlHelper.TabCol(row, "PopUpImages kunnen WEL manipuleerbaar gemaakt worden.", true);
            col = HtmlHelper.TabCol(row, "ScatterView items zijn relatief duur.", true);
            // Appended to the cell from the previous line, so both disadvantage sentences share
            // one column.
            HtmlHelper.AddTekst(col, "Grote aantallen zijn dus niet wenselijk.", true);
        }

        /// <summary>
        /// Writes a two-column table explaining the PopUpImage attributes LaagSoort and LaagIndex.
        /// Each row's first cell holds a link into the attribute reference for the ndPopUpImage
        /// node instead of plain text.
        /// </summary>
        private static void SchrijfPopUpImageLaagAttribTabel(XmlNode div)
        {
            var tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, "Attribuut", "Uitleg");

            var row = HtmlHelper.TabRij(tab);
            // The cell is created with empty text so that its only visible content is the link
            // added on the next line.
            var cell = HtmlHelper.TabCol(row, "");
            AddLinkToAttribuut(cell, "LaagSoort", "ndPopUpImage", "LaagSoort");
            HtmlHelper.TabCol(row, "Definieer in wat voor soort laag de PopUpImage geplaatst wordt: bellaag of voorwerplaag.");

            row = HtmlHelper.TabRij(tab);
            cell = HtmlHelper.TabCol(row, "");
            AddLinkToAttribuut(cell, "LaagIndex", "ndPopUpImage", "LaagIndex");
            HtmlHelper.TabCol(row, "Definieer door opgave van de juist key of volgnummer WELKE bel- of voorwerplaag.");

        }


        /// <summary>
        /// Writes the ranking-list section in this order: an introduction to the score file, how
        /// new scores are entered, the object that shows the list, the XAML template, and a C#
        /// example that produces the list lines. Paragraphs are separated by pairs of AddLineBreak
        /// calls. Several sentences are assembled from a text run, a link and a closing run, with
        /// only the last run passing true to end the line.
        /// </summary>
        private static void WriteSectieRanglijst(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Introductie", true);

            // This sentence is split over three calls so that the resource-directory link sits
            // inside it. Only the closing "." passes true.
            HtmlHelper.AddTekst(div, "Een ranglijst file is een pipe-delimmited tekstfile in de ");
            AddLinkToParagraaf(div, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Elke regel bestaat uit een (integer) score gevolgd door de naam.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De naam van deze file wordt gedefinieerd op herhaling-niveua. Zie ");
            // Links to the ScoreListFile attribute of the ndHerhaling node, which is where the
            // file name is defined.
            AddLinkToAttribuut(div, "ScoreListFile", "ndHerhaling", "ScoreListFile");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De beste scores in deze ranglijst kunnen - samen met de nieuwe scores - getoond worden in een ");
            AddLinkToAttribuut(div, "xaml-ranglijst-voorwerp", "ndVoorwerp", "XamlRangLijstFile");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Een scorelijst kan dus bestaan dus uit twee delen:", true);
            // AddTab indents the next line one level so the two sub-lists appear as indented
            // items.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Sub-lijst met beste scores.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Sub-lijst met nieuwe scores.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Nieuwe scores", true);
            HtmlHelper.AddTekst(div, "Voor elke nieuwe score moet een voorwerp met een invoerpad gecreeerd worden.", true);
            HtmlHelper.AddTekst(div, "Hierbij moeten ");
            // The same run, link, run pattern embeds links to the two ndVoorwerp attributes
            // InvoerpadTarget and TellerSoort.
            AddLinkToAttribuut(div, "InvoerpadTarget", "ndVoorwerp", "InvoerpadTarget");
            HtmlHelper.AddTekst(div, " en ");
            AddLinkToAttribuut(div, "TellerSoort", "ndVoorwerp", "TellerSoort");
            HtmlHelper.AddTekst(div, " gevuld worden.", true);
            HtmlHelper.AddTekst(div, "De teller met de de nieuwe score moet dus 2X (d.w.z. bij 2 attributen) vermeld worden in de voorwerp definitie.", true);

            // AdvStart opens a separate advice block under div. The note about how many new scores
            // appear is written into that block, not into div.
            XmlElement advWetenswaardigheid = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(advWetenswaardigheid, "In de ranglijst zijn zo veel nieuwe scores as er invoerpaden zijn met target 'Ranglijst' en geldige teller", true);

            // VbStart, VbTitle and VbCode build an example block: a container, then its caption,
            // then the literal code. The same three-step pattern is used for every example in this
            // method.
            var vbVoorwerp = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbVoorwerp, "Voorbeeld: Voorwerpen voor naam-invoer bij (twee) nieuwe scores: ");
            // Verbatim string, so each doubled quote shows as a single quote in the output. Both
            // objects name their counter twice, once inside Ranglijst(...) in InvoerpadTarget and
            // once in TellerSoort, which is the double mention the text above requires.
            HtmlHelper.VbCode(vbVoorwerp, @"
    <Voorwerp Plaatje=""InvoerPadBasis.png"" InvoerPadID=""toetsenbord"" InvoerpadTarget=""Ranglijst(EindTijdInMsTrein1)"" TellerSoort=""EindTijdInMsTrein1"" 
        CenterX=""200"" CenterY=""200"" DeltaX="""" DeltaY="""" Breedte=""280"" Hoogte=""210"" Orientatie=""25"" CanScale=""false"" CanMove=""false"" CanRotate=""false"" LaagIndex=""-1"" />
    <Voorwerp Plaatje=""InvoerPadBasis.png"" InvoerPadID=""toetsenbord"" InvoerpadTarget=""Ranglijst(EindTijdInMsTrein2)"" TellerSoort=""EindTijdInMsTrein2"" 
        CenterX=""900"" CenterY=""200"" DeltaX="""" DeltaY="""" Breedte=""280"" Hoogte=""210"" Orientatie=""-25"" CanScale=""false"" CanMove=""false"" CanRotate=""false"" LaagIndex=""-1""/>
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Starts the sub-part about the object that shows the list and its XamlRangLijstFile
            // attribute.
            HtmlHelper.AddBoldTekst(div, "Ranglijst voorwerp.", true);
            HtmlHelper.AddTekst(div, "De ranglijst in de user-interface is een xaml-control.", true);
            HtmlHelper.AddTekst(div, "De bestandsnaam van dit control moet ingevuld worden op het attribuut ");
            AddLinkToAttribuut(div, "XamlRangLijstFile", "ndVoorwerp", "XamlRangLijstFile");
            HtmlHelper.AddTekst(div, " van het voorwerp dat de ranglijst toont.", true);

            HtmlHelper.AddLineBreak(div);

            var vbRanglijstDef = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbRanglijstDef, "Voorbeeld: Voorwerp met ranglijst: ");
            // Example object whose XamlRangLijstFile points to the XAML file shown in the next
            // example block.
            HtmlHelper.VbCode(vbRanglijstDef, @"
    <Voorwerp Plaatje=""lijst.png"" XamlRangLijstFile=""scorelist.xaml"" 
        CenterX=""512"" CenterY=""384"" Orientatie=""R"" Breedte=""360"" Hoogte=""480"" LaagIndex=""-1"" 
        CanScale=""false"" CanMove=""false"" CanRotate=""true"" /> 
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Embeds a link to the score-command section, which WriteSectieScoreCommand writes.
            HtmlHelper.AddTekst(div, "De xaml-code voor de ranglijst maakt gebruik van score-commando's ");
            AddLinkToSectie(div, "score-commando's", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(div, " die embedded in xaml-code gebruikt worden.", true);
            HtmlHelper.AddTekst(div, "Deze aanpak geeft performance problemen. In de toekomst zal een alternatief uitgewerkt (moeten) worden. ", true);
            HtmlHelper.AddTekst(div, "Verder maken de score-commando's gebruik van c#-files. Ook dit is niet ideaal.", true);

            HtmlHelper.AddLineBreak(div);

            var vbRangLijstXamlDef = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbRangLijstXamlDef, "Voorbeeld: xaml-code voor ranglijst bestaande uit een lijst 'beste scores' en een lijst 'nieuwe scores'.");
            // Example XAML for the ranking list. The _{RANKITEMCOUNT:}_,
            // _{RANKITEMSTOP:ScoreList.cs}_ and _{RANKITEMSNEW:ScoreList.cs}_ markers are score
            // commands inside the markup. Both list commands name the same .cs file, which is the
            // case the note below it describes.
            HtmlHelper.VbCode(vbRangLijstXamlDef, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""480"" Height=""640"" >
      <Border BorderBrush=""Black"" Background=""Transparent"" BorderThickness=""0"" CornerRadius=""10"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Width=""440"" Height=""600"" Margin=""20,20,20,20"">
        <StackPanel Opacity=""0.875"">
          <TextBlock Height=""10"" />
          <TextBlock HorizontalAlignment=""Center"" FontSize=""48"" FontWeight=""Bold"" FontFamily=""Courier New"" Foreground=""White"">High Scores</TextBlock>
          <!--<TextBlock HorizontalAlignment=""Center"" FontSize=""24"" FontWeight=""Bold"" FontFamily=""Courier New"" Foreground=""White"">Beste scores van de _{RANKITEMCOUNT:}_</TextBlock>-->
          <TextBlock HorizontalAlignment=""Center"" FontSize=""20"" FontFamily=""Courier New"" Foreground=""White"">Best of _{RANKITEMCOUNT:}_</TextBlock>
          <!--<TextBlock Height=""10"" />-->
          _{RANKITEMSTOP:ScoreList.cs}_
          <TextBlock Height=""10"" />
          <TextBlock HorizontalAlignment=""Center"" FontSize=""48"" FontWeight=""Bold"" FontFamily=""Courier New"" Foreground=""White"">New Scores</TextBlock>
          <!--<TextBlock Height=""10"" />-->
          _{RANKITEMSNEW:ScoreList.cs}_
          <StackPanel.Effect>
            <DropShadowEffect BlurRadius=""8"" ShadowDepth=""1""/>
          </StackPanel.Effect>
        </StackPanel>
      </Border>
    </Canvas>
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The two notes below refer back to the two ScoreList.cs markers in the XAML example.
            HtmlHelper.AddTekst(div, "Merk op: d.m.v. c# codes wordt de xaml-code gegenereerd voor de twee sub-lijsten.", true);
            HtmlHelper.AddTekst(div, "Hiervoor kunnen twee verschillende files gebruikt worden, maar (zoals in bovenstaand voorbeeld) ook dezelfde.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            var vbRangLijstCsDef = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbRangLijstCsDef, "Voorbeeld: c#-code voor het genereren van ranglijst regels.");
            // Example C# shown as text only; it is not compiled here. It adds 1 to the zero-based
            // rank and builds one horizontal StackPanel row of XAML. It turns a millisecond score
            // into m:ss.mmm: for a score of 83456, sec = 83, min = 1 and sec becomes 23, giving
            // "1:" + 2 + 3 + "." + 4 + 5 + 6 = "1:23.456". Unnamed new scores get a colour name
            // taken from their counter name.
            HtmlHelper.VbCode(vbRangLijstCsDef, @"
    using System;
    public static class Calc
    {
        public static string F(int rank, string name, int score, bool isTopLijstRegel, bool isNew, bool nameIsUpdated)
        {
            string result = string.Empty;

            // Rank is nul-based:
            rank = rank + 1; 

            // Als de naam nog ingevoerd moet worden, stel dan een zinvolle naam samen. 
            // ( d.w.z. Groep<ID>  => Speler <ID> )
            string displayName = name;
            if (isNew && !nameIsUpdated)
            {
                if (name == ""EindTijdInMsTrein1"")
                    displayName = ""Blauw"";
                if (name == ""EindTijdInMsTrein2"")
                    displayName = ""Geel"";
                if (name == ""EindTijdInMsTrein3"")
                    displayName = ""Groen"";
                if (name == ""EindTijdInMsTrein4"")
                    displayName = ""Rood"";            
            }

            // Bepaal een geschikte achtergrond-kleur van de regel: 
            string accent = string.Empty;   // default: niets. 
            string textcolor = ""Foreground=\""White\"" "";
            if (isTopLijstRegel && isNew)
            {
                // Zojuist behaalde topscores: 
                if (nameIsUpdated)
                {
                    accent = ""Background=\""#40ffffff\"" "";
                }
                else
                {
                    accent = ""Background=\""#40000000\"" "";
                    textcolor = ""Foreground=\""#a0d040\"" "";
                }
            }
            else if (!isTopLijstRegel)
            {
                // Zojuist behaalde scores: 
                if (!nameIsUpdated)
                {
                    accent = ""Background=\""#40000000\"" "";
                    textcolor = ""Foreground=\""#a0d040\"" "";
                }
            }

            // Maak de Xaml voor de regel: 
            result = result + ""<StackPanel "" + accent + ""Orientation=\""Horizontal\"" HorizontalAlignment=\""Center\"" >""; 
            result = result + ""<TextBlock "" + textcolor + ""FontFamily=\""Courier New\"" FontWeight=\""Bold\"" FontSize=\""25\"" TextAlignment=\""Right\"" Width=\""40\"" Margin=\""8,0,0,0\"" >"" + rank + ""</TextBlock>"";
            result = result + ""<TextBlock "" + textcolor + ""FontFamily=\""Courier New\"" FontWeight=\""Bold\"" FontSize=\""25\"" Width=\""20\"" />"";
            result = result + ""<TextBlock "" + textcolor + ""FontFamily=\""Courier New\"" FontWeight=\""Bold\"" FontSize=\""25\"" Width=\""200\"">"" + displayName + ""</TextBlock>"";

            int sec = score / 1000;
            int min = sec / 60;
            sec = sec % 60;
            result = result + ""<TextBlock "" + textcolor + ""FontFamily=\""Courier New\"" FontWeight=\""Bold\"" FontSize=\""25\"" TextAlignment=\""Right\"" Width=\""144\"" Margin=\""0,0,16,0\"" >"" + min+"":""+ (sec /10) + (sec % 10) + "".""
                + (score % 1000) / 100 + (score % 100) / 10 + (score % 10) + ""</TextBlock>"";
            result = result + ""</StackPanel>"";

            return result; 
        }
    }
");
            // Closes the section with two line breaks after the last example.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

        }

        /// <summary>
        /// Writes the resource-directory section: an introduction, an indented list of example
        /// subfolders, then a table with one row per entry of lijst, then the exception for object
        /// images. Each row links the dictionary key to the ndRoot attribute of the same name and
        /// shows the default path built from the entry's SubDir. Rows follow the dictionary's
        /// enumeration order. An empty dictionary leaves only the header row.
        /// </summary>
        private static void WriteResourceDirs(XmlNode parent, Dictionary<string, MetaRootDefinedDir> lijst)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "Iedere file of directory die in een config-attribuut genoemd wordt staat in de ");
            // Links to the same ResourceFolder paragraph that the ranking section links to, here
            // labelled "content directory".
            AddLinkToParagraaf(div, "content directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Om deze directory beheersbaar te houden zijn de verschillende bestanden ondergebracht in subdirectories die corresponderen met hun functie:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Achtergrondplaatjes in de directory 'Achtergronden'.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Geluidsbestanden in de directory 'Geluiden'.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Tegelplaatjes in de directory 'Tegels'.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "enz.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Deze subdirectories kunnen met een attribuut op de root-node van de configfile verlegd worden:", true);
            HtmlHelper.AddLineBreak(div);

            var contentTab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(contentTab, "Naam", "Default pad");

            foreach (KeyValuePair<string, MetaRootDefinedDir> kvp in lijst)
            {
                // Rows here are built with AddTableRow and AddTableCell, not TabRij and TabCol.
                // The first cell is left without text so the link is its only content.
                var contentRij = HtmlHelper.AddTableRow(contentTab);
                var linkCell = HtmlHelper.AddTableCell(contentRij);
                AddLinkToAttribuut(linkCell, kvp.Key, "ndRoot", kvp.Key);
                // The second column is the default path from GetRootDefinedDirOms, not the raw
                // SubDir value.
                HtmlHelper.AddTableCell(contentRij, GetRootDefinedDirOms(kvp.Value.SubDir));
            }

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Een uitzondering is de ");
            // The object-image directory is described separately because it can be overridden per
            // object through PlaatjesDir, not only on the root node.
            AddLinkToParagraaf(div, "voorwerp", enumMetaParVoorwerpen.Plaatjes);
            HtmlHelper.AddTekst(div, "-directory.", true);
            HtmlHelper.AddTekst(div, "Deze kan per voorwerp verlegd worden m.b.v. het attribuut: ");
            AddLinkToAttribuut(div, "PlaatjesDir", "ndVoorwerp", "PlaatjesDir");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Builds the displayed default path. For subDir "Geluiden" on Windows this gives
        /// "&lt;dir-met-exe&gt;\Resources\Geluiden", and an empty subDir gives
        /// "&lt;dir-met-exe&gt;\Resources". Path.Combine throws ArgumentNullException on null. If
        /// subDir is rooted it returns subDir alone, so the prefix would be joined directly to that
        /// absolute path. The separator after the prefix is a fixed backslash, while the one inside
        /// comes from the platform.
        /// </summary>
        private static string GetRootDefinedDirOms(string subDir)
        {
            return "<dir-met-exe>\\" +  Path.Combine("Resources", subDir);
        }

        /// <summary>
        /// Writes the scope section: the three scope levels, then worked examples for objects,
        /// random draws, counter definitions and counters. Two of the examples draw a part of the
        /// config tree from appInfo.ConfigRoot through DoWriteNodeToStructure, each with its own
        /// list of node names.
        /// </summary>
        private static void WriteSectieScope(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De ");
            // Links to the config-structure section, which holds the full tree these scopes refer
            // to.
            AddLinkToSectie(div, "hoofdstructuur van de config", enumMetaSectie.ConfigStructure);
            HtmlHelper.AddTekst(div, " toont de 3 scopes die er zijn: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) herhaling-niveau.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) sectie-niveau.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "3) applicatie-niveau.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Applicatie niveau wordt ook wel root-niveau genoemd:", true);
            HtmlHelper.AddTekst(div, "herhaling-node, sectie-node, ROOT-node", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldTekst(div, "Voorbeeld: De scope van voorwerpen", true);
            HtmlHelper.AddTekst(div, "Voorwerpen kunnen op drie niveau's gedefinieerd worden: ", true);
            // Node names handed to DoWriteNodeToStructure for the object example. They run from
            // the root through section and repetition nodes down to ndVoorwerp.
            string[] allowedInScope = { "ndRoot", "ndSectie", "ndHerhalingen", "ndHerhaling", "ndVoorwerp" };
            // Called with the config root, level 1 and null. The allowedInScope array is the only
            // argument that differs from the second call below.
            DoWriteNodeToStructure(div, appInfo.ConfigRoot, 1, null, allowedInScope);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Ieder level/herhaling worden de volgende voorwerpen getoond:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Alle voorwerpen 'direct onder' de herhaling-node (herhaling-niveau).", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Alle voorwerpen 'direct onder' de sectie-node van die herhaling (sectie-niveau).", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Alle voorwerpen 'direct onder' de root-node (applicatie-niveau).", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Voorbeeld: De scope van de randomtrekking.", true);
            HtmlHelper.AddTekst(div, "Randomtrekkingen zijn alleen maar random op sectieniveau.", true);
            HtmlHelper.AddTekst(div, "Immers, random trekkingen zijn alltijd gekoppeld aan een (constante) set.", true);
            HtmlHelper.AddTekst(div, "Dit betekent: de historie van random trekkingen wordt bij een sectie overgang als het ware gereset.", true);
            HtmlHelper.AddTekst(div, "Worden dezelfde tegels, planken, etc. in verschillende secties gedefinieerd, dan onthoudt de applicatie NIET over de secties heen welke hij wel/niet heeft gehad.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Voorbeeld: De scope van teller-definities.", true);
            HtmlHelper.AddTekst(div, "De scope van ");
            AddLinkToSectie(div, "SpelTeller-definities", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(div, " beschrijft in welk gedeelte van de config de definitie ");
            AddLinkToSectie(div, "gebruikt/aangeroepen", enumMetaSectie.SpelTellerCall);
            HtmlHelper.AddTekst(div, " aangeroepen kan worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De scope van een teller definitie wordt bepaald door zijn locatie in de configuratie boom.", true);

            // The array is replaced for the counter-definition example: ndVoorwerp is dropped and
            // ndSpelTellers and ndSpelTeller are added, so the same root yields a different tree.
            allowedInScope = new string[] { "ndRoot", "ndSectie", "ndHerhalingen", "ndHerhaling", "ndSpelTellers", "ndSpelTeller" };
            DoWriteNodeToStructure(div, appInfo.ConfigRoot, 1, null, allowedInScope);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Hierbij worden de volgende regels gevolgd:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Tellerdefinities gedefinieerd op Root-niveau kunnen 'config-breed' gebruikt/aangeroepen worden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Tellerdefinities gedefinieerd op Sectie-niveau kunnen alleen in die sectie gebruikt/aangeroepen worden.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Voorbeeld: De scope van tellers.", true);
            HtmlHelper.AddTekst(div, "Alle tellers die gecreeerd worden, hebben een scope.", true);
            HtmlHelper.AddTekst(div, "Deze scope is de 'levensduur' van de teller.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De scope/levensduur van een teller kent twee niveau's:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) locaal = herhaling niveau.", true);
            // AddTab with 2 indents the explanation one level deeper than the bullet above it.
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "Deze tellers worden aan het begin van een level gecreeerd en bij het einde (overgang) van een level vernietigd.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) globaal = applicatie niveau.", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "Deze tellers worden na creatie niet meer weggegooid en blijven bestaan zolang de applicatie geopend is.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Let op: De waarden van deze tellers moeten 'handmatig' (=explicite opdracht in config) gereset worden.", true);
            HtmlHelper.AddTekst(div, "Levelovergangen maken nooit dat de waarden van globale variabelen wijzigen.", true);
            HtmlHelper.AddLineBreak(div);

        }

        /// <summary>
        /// Writes the score-command section: what the commands do, an example, the syntax rules,
        /// then the table of current commands followed by the table of obsolete ones. The two
        /// tables come from WriteScoreCommandTabel and WriteObsoleteScoreCommandTabel, placed
        /// between the text at the points where they are called.
        /// </summary>
        private static void WriteSectieScoreCommand(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddTekst(div, "Score files worden bevraagd m.b.v. score commando's.", true);
            HtmlHelper.AddTekst(div, "De score commando's vormen dus een query-taal.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Score commando's worden embedded gebruikt: ", true);
            HtmlHelper.AddTekst(div, "Een score commando leest een waarde uit de score file en substitueerd deze op de plek van het score commando.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Toepassingen van score commando's zijn:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Initialisatie van tellers.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Vullen van Xaml-controls.", true);
            HtmlHelper.AddLineBreak(div);


            var vbScoreCommand = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbScoreCommand, "Voorbeeld: lees score.");
            // Example command with keyword score% and three slash-separated parameters, matching
            // the syntax described further down.
            HtmlHelper.VbCode(vbScoreCommand, @"
    _{score%:scores/vraag1/A}_
                ");
            // Written into vbScoreCommand, not div, so the explanation and the worked value 23
            // stay inside the example block.
            HtmlHelper.AddTekst(vbScoreCommand, "Dit score commando leest de waarde uit de file 'scores.xml' voor de combinatie: groep='vraag1' en code='A'", true);
            HtmlHelper.AddTekst(vbScoreCommand, "Stel dit is 23. In dat geval wordt de expressie '_{score%:scores/vraag1/A}_' vervangen door de waarde 23.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Syntax score commando's: ", true);
            AddTab(div, 1);
            // The begin and end markers pass through Lib.Kootjes before being joined into one
            // sentence string.
            HtmlHelper.AddTekst(div, "*) Begin en eind worden gemarkeerd door " + Lib.Kootjes("_{") + " respectievelijk " + Lib.Kootjes("}_") + ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Het commando begint met een keyword gevolgd door een dubbele punt.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Daarna volgen de parameters, gescheiden door een forward slash.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Opmerking: de parameter delimmiter is een forward slash.", true);
            HtmlHelper.AddTekst(div, "Dit om de datapaden zichtbaar te maken en zo de leesbaarheid te vergroten.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Overzicht van de score-commando's", true);
            // Inserts the table of current commands directly after its heading line.
            WriteScoreCommandTabel(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Score commando's zijn ontwikkeld voor het vullen van xaml-controls.", true);
            HtmlHelper.AddTekst(div, "Voor die toepassing zijn ook commando's gemaakt die ook waarden buiten score files ophalen.", true);
            HtmlHelper.AddTekst(div, "Deze score commando's zijn inmiddels obsolete.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Overzicht van de obsolete score-commando's:", true);
            // Inserts the table of obsolete commands after its own heading. Two line breaks then
            // end the section.
            WriteObsoleteScoreCommandTabel(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
    }
}
