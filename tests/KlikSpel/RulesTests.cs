extern alias KlikSpel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using KlikSpel::Obraro;
using Xunit;

namespace Suite.Tests.KlikSpel
{
    /// <summary>The rules the game's levels, actions and scores rest on.</summary>
    [Collection("KlikSpel")]
    public class RulesTests
    {
        class Keuze : DefBase { }

        static XmlElement Xml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void ActionStringsParseKeywordsAndParametersAndDropUnknownOnes()
        {
            ActionString actions = ActionString.Create<enumAppActie>("volgendelevel | Onbekend | StartGeluid(klik, 2)");
            Assert.Equal(new[] { "VolgendeLevel", "StartGeluid" }, actions.Items.Select(x => x.ActionKey));
            Assert.Equal("klik", actions.Items[1].GetParValue(0, ""));
            Assert.Equal(2, actions.Items[1].GetIntParValue(1, 0));
            string added = ActionString.AddActie("EindeLevel", enumAppActie.StartGeluid, new[] { "x" });
            Assert.Equal("EindeLevel|StartGeluid(x)", added);
            Assert.Equal("EindeLevel", ActionString.RemoveActie(added, enumAppActie.StartGeluid));
        }

        [Fact]
        public void ConfigValuesReadWordsConstantsAndInheritedDefaults()
        {
            Assert.True(XmlHelper.GetBoolValue("Ja", false));
            Assert.False(XmlHelper.GetBoolValue("onwaar", true));
            Assert.True(XmlHelper.GetBoolValue("misschien", true));
            Assert.Equal(-1, XmlHelper.GetIntValue("12a", -1));

            XmlElement root = Xml("<Oefening><Const Key='k' Value='7'/><Sectie Herhaling_Achtergrond='a.png'><Herhalingen><Herhaling Aantalkoppels='C|k'/></Herhalingen></Sectie></Oefening>");
            XmlHelper.ReadConfigConstanten(root);
            XmlNode herhaling = root.SelectSingleNode("//Herhaling");
            Assert.Equal(7, XmlHelper.GetIntAttributeValue(herhaling, "Aantalkoppels", 1));
            Assert.Equal("a.png", XmlHelper.GetStringAttribute(herhaling, XmlHelper.attAchtergrond, ""));
        }

        [Fact]
        public void LevelsAreSelectedByDifficultyOrByIdAndWrapWhenPlayedOut()
        {
            StartupTests.SetSettings();
            string dir = StartupTests.CopyExampleGame();
            string config = Path.Combine(dir, "Levels.xml");
            File.WriteAllText(config, "<Oefening><Sectie><Herhalingen><Herhaling ID='A' Moeilijkheidsgraad='1'/><Herhaling ID='B' Moeilijkheidsgraad='2'/><Herhaling ID='C' Moeilijkheidsgraad='3'/></Herhalingen></Sectie></Oefening>");
            XmlHelper.ReadConfig(config, false, false);

            var levels = new LevelConfig(2);
            levels.SelectNextLevel("", -1);
            Assert.Equal("B", levels.NextHerhalingNode.Attributes["ID"].Value);
            levels.SelectNextLevel("A", -1);
            Assert.Equal("A", levels.NextHerhalingNode.Attributes["ID"].Value);
            levels.AcceptNextLevel();
            levels.SelectNextLevel("", -1);
            Assert.Equal("B", levels.NextHerhalingNode.Attributes["ID"].Value);
            levels.AcceptNextLevel();
            levels.SelectNextLevel("", 3);
            levels.AcceptNextLevel();
            levels.SelectNextLevel("", -1);
            Assert.Equal("C", levels.NextHerhalingNode.Attributes["ID"].Value);
            Assert.True(levels.IsUitgespeeld);
        }

        [Fact]
        public void RandomChoicesFavourTheLeastChosen()
        {
            var counter = new HerhalingRandomCounter(Xml("<Oefening><Herhaling ID='A'/><Herhaling ID='B'/><Herhaling ID='C'/><Herhaling ID='a'/></Oefening>"));
            counter.RegisterKeuze("A");
            counter.RegisterKeuze("B");
            Assert.Equal("C", counter.GetRandomID("B", "A", "C"));
            Assert.Equal("", counter.GetRandomID("", "D", "E"));

            var items = new List<Keuze> { new Keuze(), new Keuze(), new Keuze() };
            items[0].Kies();
            List<Keuze> twee = RandomSet.KiesUniekeLijst(ref items, 2);
            Assert.Equal(2, twee.Distinct().Count());
            Assert.DoesNotContain(items[0], twee);
        }

        [Fact]
        public void TheScoresModeRanksEachScoreListOfTheConfigWithSharedRanksForTies()
        {
            StartupTests.SetSettings();
            StartupPars.DataDir = StartupTests.CopyExampleGame();
            File.WriteAllLines(Path.Combine(StartupPars.DataDir, "scorelist.txt"), new[] { "7|Bob", "9|Ann", "geen", "9|Cor" });
            var start = System.DateTime.Now.AddSeconds(-1);
            // The ranked list is opened with notepad.exe, which only Windows has.
            Assert.Throws<System.ComponentModel.Win32Exception>(() => XmlHelper.MaakScoreLijst(Path.Combine(StartupPars.DataDir, "Config.xml")));
            string[] ranked = new DirectoryInfo(Path.GetTempPath()).GetFiles("*.txt").Where(f => f.LastWriteTime >= start)
                .Select(f => File.ReadAllLines(f.FullName)).First(lines => lines.Any(l => l.EndsWith("|9|Ann")));
            Assert.Equal(new[] { "1", "1", "2" }, ranked.Select(l => l.Split('|')[0]));
            Assert.EndsWith("|7|Bob", ranked[2]);
        }

        [Fact]
        public void PublishRefusesItsOwnDataFolderAsSource()
        {
            StartupTests.SetSettings();
            StartupPars.DataDir = Path.Combine(Publish.WerkDir, "resources");
            Assert.True(Publish.WerkDirIsSourceDir());
            StartupPars.DataDir = StartupTests.CopyExampleGame();
            Assert.False(Publish.WerkDirIsSourceDir());
        }

        [Fact]
        public void TheManualsTablesKeepTheirStyleAndTheirRowsTheirValues()
        {
            XmlElement div = Xml("<div/>");
            KlikSpel::HtmlHelper.AddTableRow(KlikSpel::HtmlHelper.AddTable(div), "a", "b");
            KlikSpel::HtmlHelper.AddTableRow(KlikSpel::HtmlHelper.AddTable(div, "h"));
            Assert.Equal("<table border=\"1\" cellspacing=\"0\" cellpadding=\"5\" style=\"border-collapse:collapse;\"><tr><td>a</td><td>b</td></tr></table>"
                + "<table id=\"tab\"><tr><th>h</th></tr><tr /></table>", div.InnerXml);
        }

        [Fact]
        public void CounterFunctionsAreCompiledFromTheirScriptFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "using System.Collections.Generic; public class Calc { public static int F(Dictionary<string, int> t) { return t[\"a\"] + t[\"b\"]; } }");
            var f = TellerFunctie.Create(file);
            Assert.Equal(5, (int)f.Invoke(null, new object[] { new Dictionary<string, int> { { "a", 2 }, { "b", 3 } } }));
            File.WriteAllText(file, "public class Calc { fout }");
            Assert.Null(TellerFunctie.Create(file));
        }

        [Fact]
        public void ScoresAreRankedWithTheFileAndStartValuesComeFromCommands()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "50|Ann", "10|Bob", "geen score" });
            var lijst = new Ranglijst(file, false, 2);
            lijst.StartAddingScores();
            lijst.AddScore("nieuw", 30);
            lijst.FinishAddingScores();
            Assert.Equal(new[] { 50, 30 }, lijst.GetTopList().Select(x => x.Value));
            Assert.Equal(3, lijst.TotalScoreCount);
            lijst.SetName("nieuw", "Cor|extra");
            Assert.Equal("30|Cor|extra", File.ReadAllLines(file).Last());

            Assert.Equal(12, ScoreIO.GetIntStartWaarde("12", 0));
            Assert.Equal(4, ScoreIO.GetIntStartWaarde("_{TELLER:x}_", 4));
            Assert.Equal("abc", ScoreIO.GetTekstStartWaarde("abc", ""));
        }

        [Fact]
        public void TheCheckFindsARootCounterReferencedOutsideAnySection()
        {
            XmlElement root = Xml("<Oefening><SpelTellers><SpelTeller BasisID='Score'/></SpelTellers><Voorwerp SpelTellerBasisID='Score'/><Sectie/></Oefening>");
            var data = (CheckData)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CheckData));
            Assert.True(data.RegistreerSpelTellerVerwijzing(root.SelectSingleNode("Voorwerp"), "Score"));
            Assert.False(data.RegistreerSpelTellerVerwijzing(root.SelectSingleNode("Voorwerp"), "Tijd"));
        }

        public const string ndTellerDisplay = "TellerDisplay";
        [AttStd("ndTellerDisplay", "Groep", enumAttType.String, XPathFK = "ancestor::Sectie/Groepen/Groep[@Naam='_$_']")]
        public const string attItemGroep = "ItemGroep";

        [Fact]
        public void TheCheckFindsAGroupWhoseNameHoldsAnApostrophe()
        {
            FieldInfo nd = typeof(RulesTests).GetField(nameof(ndTellerDisplay)), att = typeof(RulesTests).GetField(nameof(attItemGroep));
            var attrib = new MetaAtribNode(att, att.GetCustomAttributes(typeof(AttStdAttribute), false)[0], new MetaConfigNode(nd, new NdAttribute("", "", enumKardinaliteit.Onbepaald)));
            XmlElement root = Xml("<Sectie><Groepen><Groep Naam=\"Jan's\"/></Groepen><TellerDisplay ItemGroep=\"Jan's\"/></Sectie>");
            // A group not found would be reported on data, here null.
            ConfigChecker.CheckFK((XmlElement)root.SelectSingleNode("TellerDisplay"), attrib, null);
        }
    }
}
