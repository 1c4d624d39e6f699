/*
 * Builds parts of the HTML configuration documentation: the score-list (ranglijst) section, the
 * resource-directory section, the PopUpImage layer tables and the scenario descriptions. Each
 * method appends elements, through HtmlHelper, to a node the caller passes in. The score-list and
 * layer parts are fixed text with sample code. The resource-directory table is filled from a
 * dictionary. The scenario part writes an intro whose wording depends on the number of scenarios,
 * then a numbered, anchored block per scenario via WriteScenarioSheetDetails. That method writes
 * its sections in a fixed order and lets the scenario object write its own descriptions into the
 * nodes it receives. Cross-references go through the AddLinkTo... helpers, which take the link
 * text plus a target node and attribute, paragraph or section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

namespace Obraro
{
    // De intentie is om de hele configfile graag te kunnen documenteren. Daarvoor alvast deels gebruik te kunnen maken van aangeleverde info. 
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a fixed two-row comparison table of the two layer kinds a PopUpImage can be
        /// placed in (Bellaag and Voorwerplaag). Each row has four cells that match the four header
        /// names. Cells whose text runs over more than one sentence are built by adding extra text
        /// to the cell element that TabCol returns.
        /// </summary>
        private static void SchrijfPopUpImageLaagTabel(XmlNode div)
        {
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, new string[] { "Laagsoort", "Control", "Voordeel", "Nadeel" });

            XmlElement tableRow1 = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(tableRow1, "Bellaag");
            HtmlHelper.TabCol(tableRow1, "Viewbox in een Canvas");
            // The element returned by TabCol is kept so a second sentence can be appended to the
            // same cell by the next line.
            XmlElement dd1 = HtmlHelper.TabCol(tableRow1, "PopUpImages van dit type belasten het systeem niet zwaar.", true);
            HtmlHelper.AddTekst(dd1, "Hier kunnen er dus veel van aangemaakt worden.", true);
            dd1 = HtmlHelper.TabCol(tableRow1, "Manipulatie (slepen, roteren, schalen) NIET mogelijk.", true);

            XmlElement tableRow2 = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(tableRow2, "Voorwerplaag");
            HtmlHelper.TabCol(tableRow2, "MISANOR in Scatterview");
            dd1 = HtmlHelper.TabCol(tableRow2, "PopUpImages kunnen WEL manipuleerbaar gemaakt worden.", true);
            dd1 = HtmlHelper.TabCol(tableRow2, "ScatterView items zijn relatief duur.", true);
            HtmlHelper.AddTekst(dd1, "Grote aantallen zijn dus niet wenselijk.", true);

        }

        /// <summary>
        /// Writes a two-row table explaining the LaagSoort and LaagIndex attributes. The first cell
        /// of each row is created empty and then filled with a link to that attribute on the
        /// ndPopUpImage node, so the attribute name reads as a cross-reference rather than plain
        /// text.
        /// </summary>
        private static void SchrijfPopUpImageLaagAttribTabel(XmlNode div)
        {
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, new string[] { "Attribuut", "Uitleg" });

            XmlElement tableRow1 = HtmlHelper.TabRij(table);
            // An empty cell is made first because AddLinkToAttribuut needs an existing element to
            // attach the link to.
            XmlElement dd1 = HtmlHelper.TabCol(tableRow1, "");
            AddLinkToAttribuut(dd1, "LaagSoort", "ndPopUpImage", "LaagSoort");
            HtmlHelper.TabCol(tableRow1, "Definieer in wat voor soort laag de PopUpImage geplaatst wordt: bellaag of voorwerplaag.");

            XmlElement tableRow2 = HtmlHelper.TabRij(table);
            dd1 = HtmlHelper.TabCol(tableRow2, "");
            AddLinkToAttribuut(dd1, "LaagIndex", "ndPopUpImage", "LaagIndex");
            HtmlHelper.TabCol(tableRow2, "Definieer door opgave van de juist key of volgnummer WELKE bel- of voorwerplaag.");

        }

        /// <summary>
        /// Writes the score-list chapter in order: introduction, new scores with a sample Voorwerp
        /// definition, the ranglijst voorwerp, the XAML template and the C# line generator. Every
        /// part is static text and sample code; nothing here is read from appInfo or the file
        /// system.
        /// </summary>
        private static void WriteSectieRanglijst(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Introductie", true);

            HtmlHelper.AddTekst(div, "Een ranglijst file is een pipe-delimmited tekstfile in de ");
            AddLinkToParagraaf(div, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddTekst(div, "Elke regel bestaat uit een (integer) score gevolgd door de naam.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De naam van deze file wordt gedefinieerd op herhaling-niveua. Zie ");
            // Links the text to the ScoreListFile attribute on the ndHerhaling node, where the
            // file name is set per repetition.
            AddLinkToAttribuut(div, "ScoreListFile", "ndHerhaling", "ScoreListFile");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De beste scores in deze ranglijst kunnen - samen met de nieuwe scores - getoond worden in een ");
            // The link text differs from the attribute it points to: it reads
            // "xaml-ranglijst-voorwerp" but targets XamlRangLijstFile on ndVoorwerp.
            AddLinkToAttribuut(div, "xaml-ranglijst-voorwerp", "ndVoorwerp", "XamlRangLijstFile");
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddTekst(div, "Een scorelijst kan dus bestaan dus uit twee delen:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Sub-lijst met beste scores.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Sub-lijst met nieuwe scores.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Nieuwe scores", true);
            HtmlHelper.AddTekst(div, "Voor elke nieuwe score moet een voorwerp met een invoerpad gecreeerd worden.", true);
            HtmlHelper.AddTekst(div, "Hierbij moeten ");
            AddLinkToAttribuut(div, "InvoerpadTarget", "ndVoorwerp", "InvoerpadTarget");
            HtmlHelper.AddTekst(div, " en ");
            AddLinkToAttribuut(div, "TellerSoort", "ndVoorwerp", "TellerSoort");
            HtmlHelper.AddTekst(div, " gevuld worden.", true);
            // This sentence matches the sample below: the same counter name appears inside
            // InvoerpadTarget="Ranglijst(...)" and again as TellerSoort.
            HtmlHelper.AddTekst(div, "De teller met de de nieuwe score moet dus 2X (d.w.z. bij 2 attributen) vermeld worden in de voorwerp definitie.", true);

            // The note block states the counting rule: one new-score row per input pad that
            // targets 'Ranglijst' and has a valid counter.
            XmlElement adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, "In de ranglijst zijn zo veel nieuwe scores as er invoerpaden zijn met target 'Ranglijst' en geldige teller", true);

            XmlElement vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: Voorwerpen voor naam-invoer bij (twee) nieuwe scores: ");
            // Two sample voorwerpen, one per counter (EindTijdInMsTrein1 and EindTijdInMsTrein2),
            // which gives two new scores in the list. Doubled quotes inside this verbatim string
            // come out as single quotes in the document.
            HtmlHelper.VbCode(vb, @"
    <Voorwerp Plaatje=""InvoerPadBasis.png"" InvoerPadID=""toetsenbord"" InvoerpadTarget=""Ranglijst(EindTijdInMsTrein1)"" TellerSoort=""EindTijdInMsTrein1"" 
        CenterX=""200"" CenterY=""200"" DeltaX="""" DeltaY="""" Breedte=""280"" Hoogte=""210"" Orientatie=""25"" CanScale=""false"" CanMove=""false"" CanRotate=""false"" LaagIndex=""-1"" />
    <Voorwerp Plaatje=""InvoerPadBasis.png"" InvoerPadID=""toetsenbord"" InvoerpadTarget=""Ranglijst(EindTijdInMsTrein2)"" TellerSoort=""EindTijdInMsTrein2"" 
        CenterX=""900"" CenterY=""200"" DeltaX="""" DeltaY="""" Breedte=""280"" Hoogte=""210"" Orientatie=""-25"" CanScale=""false"" CanMove=""false"" CanRotate=""false"" LaagIndex=""-1""/>
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Ranglijst voorwerp.", true);
            HtmlHelper.AddTekst(div, "De ranglijst in de user-interface is een xaml-control.", true);
            HtmlHelper.AddTekst(div, "De bestandsnaam van dit control moet ingevuld worden op het attribuut ");
            AddLinkToAttribuut(div, "XamlRangLijstFile", "ndVoorwerp", "XamlRangLijstFile");
            HtmlHelper.AddTekst(div, " van het voorwerp dat de ranglijst toont.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vb2 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb2, "Voorbeeld: Voorwerp met ranglijst: ");
            HtmlHelper.VbCode(vb2, @"
    <Voorwerp Plaatje=""lijst.png"" XamlRangLijstFile=""scorelist.xaml"" 
        CenterX=""512"" CenterY=""384"" Orientatie=""R"" Breedte=""360"" Hoogte=""480"" LaagIndex=""-1"" 
        CanScale=""false"" CanMove=""false"" CanRotate=""true"" /> 
");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De xaml-code voor de ranglijst maakt gebruik van score-commando's ");
            AddLinkToSectie(div, "score-commando's", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(div, " die embedded in xaml-code gebruikt worden.", true);
            HtmlHelper.AddTekst(div, "Deze aanpak geeft performance problemen. In de toekomst zal een alternatief uitgewerkt (moeten) worden. ", true);
            HtmlHelper.AddTekst(div, "Verder maken de score-commando's gebruik van c#-files. Ook dit is niet ideaal.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vb3 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb3, "Voorbeeld: xaml-code voor ranglijst bestaande uit een lijst 'beste scores' en een lijst 'nieuwe scores'.");
            // Sample XAML with _{...}_ placeholders. RANKITEMCOUNT stands in for the number of top
            // items. RANKITEMSTOP and RANKITEMSNEW each name the C# file that produces the rows of
            // the best-scores and new-scores sub-lists. Both name ScoreList.cs here, which is the
            // case the following text calls out.
            HtmlHelper.VbCode(vb3, @"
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

            HtmlHelper.AddTekst(div, "Merk op: d.m.v. c# codes wordt de xaml-code gegenereerd voor de twee sub-lijsten.", true);
            HtmlHelper.AddTekst(div, "Hiervoor kunnen twee verschillende files gebruikt worden, maar (zoals in bovenstaand voorbeeld) ook dezelfde.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            XmlElement vb4 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb4, "Voorbeeld: c#-code voor het genereren van ranglijst regels.");
            // Sample generator F(rank, name, score, ...) returns one XAML row. Rank is shown plus
            // one. A score in milliseconds is split into minutes, seconds and milliseconds, e.g.
            // 83456 gives sec 83, min 1, sec 23 and prints "1:23.456". While a new entry's name is
            // not yet entered, the counter name is replaced by a colour name.
            HtmlHelper.VbCode(vb4, @"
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
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

        }

        /// <summary>
        /// Writes the resource-directory section. A fixed introduction is followed by one table row
        /// per dictionary entry: the key as a link to the same-named attribute on ndRoot, and the
        /// default path built from the entry's SubDir. Rows follow the dictionary's enumeration
        /// order, and an empty dictionary gives a table with only the header row.
        /// </summary>
        private static void WriteResourceDirs(XmlNode parent, Dictionary<string, MetaRootDefinedDir> lijst)
        {
            XmlElement div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "Iedere file of directory die in een config-attribuut genoemd wordt staat in de ");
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

            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, new string[] { "Naam", "Default pad" });

            foreach (KeyValuePair<string, MetaRootDefinedDir> item in lijst)
            {
                XmlElement tableRow1 = HtmlHelper.AddTableRow(table);
                XmlElement dd = HtmlHelper.AddTableCell(tableRow1);
                // The key serves both as the link text and as the attribute name looked up on
                // ndRoot, so each key is expected to be a root attribute name.
                AddLinkToAttribuut(dd, item.Key, "ndRoot", item.Key);
                HtmlHelper.AddTableCell(tableRow1, GetRootDefinedDirOms(item.Value.SubDir));
            }
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Een uitzondering is de ");
            AddLinkToParagraaf(div, "voorwerp", DocumentCreator.enumMetaParVoorwerpen.Plaatjes);
            HtmlHelper.AddTekst(div, "-directory.", true);

            HtmlHelper.AddTekst(div, "Deze kan per voorwerp verlegd worden m.b.v. het attribuut: ");
            AddLinkToAttribuut(div, "PlaatjesDir", "ndVoorwerp", "PlaatjesDir");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Builds the displayed default path: the fixed prefix "&lt;dir-met-exe&gt;\" plus
        /// Path.Combine("Resources", subDir). For example, "Geluiden" gives
        /// "&lt;dir-met-exe&gt;\Resources\Geluiden" on Windows. An empty subDir gives
        /// "&lt;dir-met-exe&gt;\Resources", and a null subDir makes Path.Combine throw
        /// ArgumentNullException.
        /// </summary>
        private static string GetRootDefinedDirOms(string subDir)
        {
            return @"<dir-met-exe>\" + Path.Combine(@"Resources", subDir);
        }

        /// <summary>
        /// Wraps the scenario descriptions in a new div, with a leading line break and two trailing
        /// ones; all content comes from SchrijfScenarios.
        /// </summary>
        private static void WriteSectieScenarioBeschrijvingen(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddLineBreak(div);

            // Leg alle scenario's in het HTML-document vast:
            SchrijfScenarios(div, appInfo);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Chooses the intro sentence by scenario count: zero, exactly one (no overview table) or
        /// more (count in the text, plus a linked overview table). The per-scenario sheets are then
        /// always written, and with zero scenarios that loop adds nothing. Count() is evaluated
        /// again in each branch test and in the text.
        /// </summary>
        private static void SchrijfScenarios(XmlElement div, MetaAppInfo appInfo)
        {
            // The scenario list for the intro and sheets comes from this fresh ScenarioManager,
            // while the overview table reads appInfo.Scenarios, so the two lists have separate
            // sources.
            ScenarioManager scenarioManager = new ScenarioManager();

            if (scenarioManager.ScenarioNamen.Count() == 0)
            {
                // Lib.Kootjes is applied to the game's WerkNaam before it is put into the
                // sentence.
                HtmlHelper.AddTekst(div, "Het spel " + Lib.Kootjes(appInfo.WerkNaam) + " heeft geen scenario's ", true);
            }
            else if (scenarioManager.ScenarioNamen.Count() == 1)
            {
                HtmlHelper.AddTekst(div, "Het spel " + Lib.Kootjes(appInfo.WerkNaam) + " heeft het volgende scenario geimplementeerd: ", true);
                HtmlHelper.AddLineBreak(div);
            }
            else
            {
                HtmlHelper.AddTekst(div, "Het spel " + Lib.Kootjes(appInfo.WerkNaam) + " heeft de volgende " + scenarioManager.ScenarioNamen.Count().ToString() + " scenario's geimplementeerd:", true);
                HtmlHelper.AddLineBreak(div);

                SchrijfScenarioOverzichtTabel(div, appInfo);
                HtmlHelper.AddLineBreak(div);
            }

            // Schrijf info over elk scenario op:
            SchrijfScenarioSheets(div, scenarioManager, appInfo);
        }

        /// <summary>
        /// Numbers scenarios from 1 in the order ScenarioNamen yields them. For each one it looks
        /// up the scenario object, opens a scenario block with an anchor and the header "Scenario
        /// n: name", then writes the details.
        /// </summary>
        private static void SchrijfScenarioSheets(XmlElement div, ScenarioManager manager, MetaAppInfo appInfo)
        {
            int scenarioNr = 0;

            foreach (string scenarioName in manager.ScenarioNamen)
            {
                scenarioNr++;
                ScenarioBase scenario = manager.GetScenario(scenarioName);

                // Anchor ivm. settings beschrijving: 
                XmlElement scenarioDiv = HtmlHelper.ScenarioStart(div);
                // The anchor is placed before the header text so a link to this scenario lands on
                // its heading; the anchor name comes from GetAnchorNameFromScenario.
                AddScenariodAnchor(scenarioDiv, scenario.ScenarioName);
                HtmlHelper.AddTekst(scenarioDiv, "Scenario " + scenarioNr.ToString() + ": " + scenario.ScenarioName);
                // The details are appended to the outer div, not to scenarioDiv, so they follow
                // the header block as siblings rather than nested inside it.
                WriteScenarioSheetDetails(div, scenario, true, appInfo);
            }
        }

        /// <summary>
        /// Writes one scenario sheet inside a new description div with h3 headings, in this order:
        /// summary in a frame, the settings file (only when withSettingDesc is true), the input
        /// directory with files and directories, parameters, and templates. The scenario writes its
        /// own summary into the frame element. SchrijfScenarioSheets always passes true.
        /// </summary>
        public static void WriteScenarioSheetDetails(XmlElement div, ScenarioBase scenario, bool withSettingDesc, MetaAppInfo appInfo)
        {
            AddTab(div, 1);

            XmlElement omsDiv = HtmlHelper.OmsStart(div);
            HtmlHelper.AddLineBreak(omsDiv);

            HtmlHelper.AddHeaderTekst(omsDiv, "h3", "Samenvatting: ");
            // The summary goes inside a frame element nested in omsDiv, and the scenario's
            // SchrijfOms writes into that frame only.
            XmlElement kaderDiv = HtmlHelper.KaderStart(omsDiv);
            scenario.SchrijfOms(kaderDiv);
            HtmlHelper.AddLineBreak(omsDiv);

            if (withSettingDesc)
            {
                HtmlHelper.AddHeaderTekst(omsDiv, "h3", "Settingsfile: ");
                SchrijfScenarioSettings(omsDiv, scenario);
                HtmlHelper.AddLineBreak(omsDiv);
                HtmlHelper.AddLineBreak(omsDiv);
            }

            HtmlHelper.AddHeaderTekst(omsDiv, "h3", "Input directory:");
            SchrijfScenarioInputDir(omsDiv, scenario);
            // The input-directory sentence, the expected files and the directories all go under
            // the single "Input directory" heading, one after another.
            SchrijfScenarioBestanden(omsDiv, scenario);
            SchrijfScenarioDirs(omsDiv, scenario);

            HtmlHelper.AddLineBreak(omsDiv);
            HtmlHelper.AddLineBreak(omsDiv);
            HtmlHelper.AddHeaderTekst(omsDiv, "h3", "Scenario parameters: ");
            SchrijfScenarioParameters(omsDiv, scenario);

            HtmlHelper.AddLineBreak(omsDiv);
            HtmlHelper.AddLineBreak(omsDiv);
            HtmlHelper.AddHeaderTekst(omsDiv, "h3", "Scenario templates: ");
            SchrijfScenarioTemplates(omsDiv, scenario);
        }

        /// <summary>
        /// Writes the overview table with one row per name in appInfo.Scenarios. The first cell
        /// links to that scenario by name, and the second holds the summary the scenario writes
        /// itself through SchrijfOms, the same method used for the framed summary on each sheet.
        /// </summary>
        private static void SchrijfScenarioOverzichtTabel(XmlNode div, MetaAppInfo appInfo)
        {
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, new string[] { "scenario", "toelichting" });

            foreach (string scenarioName in appInfo.Scenarios.ScenarioNamen)
            {
                ScenarioBase scenario = appInfo.Scenarios.GetScenario(scenarioName);

                XmlElement tableRow = HtmlHelper.TabRij(table);
                XmlElement dd = HtmlHelper.TabCol(tableRow);
                AddLinkToScenario(dd, scenarioName, scenarioName);

                dd = HtmlHelper.TabCol(tableRow);
                scenario.SchrijfOms(dd);
            }
        }

        /// <summary>
        /// Adds a separate div that holds only the anchor point, named by
        /// GetAnchorNameFromScenario, and returns that div.
        /// </summary>
        private static XmlElement AddScenariodAnchor(XmlElement div, string scenarioName)
        {
            XmlElement anchor = HtmlHelper.AddElement(div, "div");
            string naam = GetAnchorNameFromScenario(scenarioName);
            HtmlHelper.AddAncherPoint(anchor, naam);
            return anchor;
        }

        /// <summary>
        /// Picks one of two fixed sentences from InputDirNodig. The scenario then appends its own
        /// description of the expected input files after it, in either case.
        /// </summary>
        private static void SchrijfScenarioInputDir(XmlElement div, ScenarioBase scenario)
        {
            if (scenario.InputDirNodig)
            {
                HtmlHelper.AddTekst(div, "Bij dit scenario is de input directorie verplicht.", true);
                HtmlHelper.AddLineBreak(div);
            }
            else
            {
                HtmlHelper.AddTekst(div, "Bij dit scenario hoeft geen input directory opgegeven te worden.", true);
                HtmlHelper.AddLineBreak(div);
            }

            // Hier beschrijven we kort wat voor bestanden het geselecteerde scenario van je wenst te hebben. 
            scenario.DocumentInputDirectory(div);
        }

        /// <summary>
        /// Builds a sample settings file by filling a template: _{n}_ becomes the scenario name,
        /// _{p}_ becomes the parameter placeholders and _{inputdir}_ becomes an InPutDir attribute
        /// or nothing. The template is shown in a code block with, when there is anything to
        /// explain, what each placeholder means.
        /// </summary>
        private static void SchrijfScenarioSettings(XmlElement div, ScenarioBase scenario)
        {
            string r;

            r = @"
    <Settings>
      <ScenarioStart Scenario=""_{n}_"" ParameterWaarden=""_{p}_"" _{inputdir}_ />
    </Settings>";
            r = r.Replace("_{n}_", scenario.ScenarioName);
            // Each placeholder is "par" plus its position from IndexOf plus one, joined with "|".
            // Three parameters give "par1|par2|par3"; no parameters give an empty ParameterWaarden
            // value.
            r = r.Replace("_{p}_", string.Join("|", scenario.Parameters.Select(x => "par" + (1 + scenario.Parameters.IndexOf(x)).ToString())));
            if (scenario.InputDirNodig)
            {
                // The value "dir" is a placeholder that the explanation list below describes using
                // InputDirOms.
                r = r.Replace("_{inputdir}_", "InPutDir = \"dir\"");
            }
            else
            {
                // Without an input directory the placeholder is removed, which leaves an extra
                // space before "/>" in the sample.
                r = r.Replace("_{inputdir}_", string.Empty);
            }

            HtmlHelper.AddTekst(div, "M.b.v. de volgende settingsfile wordt het volledige scenario " + Lib.Kootjes(scenario.ScenarioName) + " uitgevoerd.", true);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            XmlElement vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile scenario " + scenario.ScenarioName);
            HtmlHelper.AddCode(vb, r);

            // The "Hierbij geldt" explanation is written only when there is something to explain:
            // at least one parameter or a required input directory.
            if (scenario.Parameters.Count > 0 || scenario.InputDirNodig)
            {
                HtmlHelper.AddTekst(vb, "Hierbij geldt: ", true);
                int i = 0;
                foreach (var item in scenario.Parameters)
                {
                    // The counter starts at 1 so the numbering matches the par1, par2, ... names
                    // produced by the Join above.
                    i++;
                    AddTab(vb, 1);
                    HtmlHelper.AddTekst(vb, "par" + i.ToString() + " = " + item.Omschrijving, true);
                }
                if (scenario.InputDirNodig)
                {
                    AddTab(vb, 1);
                    HtmlHelper.AddTekst(vb, "dir = " + scenario.InputDirOms);
                }
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Extra tekst:
            HtmlHelper.AddTekst(div, "Zie hier ");
            // Points to the ScenarioStart paragraph of the tools chapter for the remaining
            // settings-file options.
            AddLinkToParagraaf(div, "hier", enumMetaParTools.ScenarioStart);
            HtmlHelper.AddTekst(div, " voor meer settingsfile-opties.", true);
            HtmlHelper.AddLineBreak(div);
        }
    }
}
