extern alias Kwis;
using System;
using System.IO;
using System.Xml;
using Kwis::Obraro;
using Xunit;

namespace Suite.Tests.Kwis
{
    public class KwisTests
    {
        private static XmlElement Config(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void RandomLevelChoiceTakesTheLeastChosenOtherLevelInRange()
        {
            var counter = new HerhalingRandomCounter(Config("<Config><Sectie><Herhaling ID=\"A\"/><Herhaling ID=\"B\"/><Herhaling ID=\"C\"/><Herhaling ID=\"D\"/></Sectie></Config>"));
            counter.RegisterKeuze("a");
            // B is current and A was chosen before, so only C is left in the range A..C.
            Assert.Equal("C", counter.GetRandomID("B", "A", "C"));
            Assert.Equal("D", counter.GetRandomID("B", "D", "Z"));
            Assert.Equal(string.Empty, counter.GetRandomID("B", "X", "Z"));
        }

        [Fact]
        public void XamlCommentCommandsAreReadLoadBlocksFirst()
        {
            string xaml = "<Grid><!--UPDATE\nReplaceTeller|a|b|c\n/UPDATE--><!--LOAD\nReplace|x|y\n\nLoadImage|i|p\n/LOAD--></Grid>";
            Assert.Equal(new[] { "Replace|x|y", "LoadImage|i|p", "ReplaceTeller|a|b|c" }, XamlCommentComands.GetAllCommandLines(xaml));
            Assert.Equal(4, XamlCommentComands.ParCount("replacedatapadscore"));
            Assert.Equal(-1, XamlCommentComands.ParCount("Onbekend"));
        }

        [Fact]
        public void LevelEndsWhenEveryOrAnyCounterOfTheSetReachesTheLimit()
        {
            var alle = new LevelEindeCheck(new DefLevelEinde(Config("<LevelEinde SpelTellerBasisID=\"goed\" GrensWaarde=\"2\" Vergelijker=\"GroterOfGelijk\" Hoeveelheid=\"AlleBijEenVolgnummer\" />")), "Speler");
            alle.Vul(new[] { "goed0", "goed1" });
            Assert.True(alle.IsContinue("goed0", 2));
            Assert.False(alle.IsContinue("goed1", 3));

            var een = new LevelEindeCheck(new DefLevelEinde(Config("<LevelEinde SpelTellerBasisID=\"goed\" GrensWaarde=\"1\" Vergelijker=\"Gelijk\" />")), "Speler");
            een.Vul(new[] { "goed0", "goed1" });
            Assert.True(een.IsContinue("goed0", 2));
            Assert.False(een.IsContinue("goed1", 1));
        }

        [Fact]
        public void WizardProjectsWithoutANameGetTheFirstFreeDefaultName()
        {
            var projecten = DefScenaProject.CreateList(Config("<Settings><ScenarioStart ProjectName=\"&lt;nieuw 1&gt;\" ProjectCode=\"kw1\" /><ScenarioStart /><Overig /></Settings>"));
            Assert.Equal(2, projecten.Count);
            Assert.Equal("kw1", projecten[0].ProjectCode);
            Assert.Equal("<nieuw 2>", projecten[1].ProjectName);
        }

        [Fact]
        public void TemplateTokensSplitIntoSubTemplatesAndRecordFields()
        {
            string tekst = "<Groep Plaatje=\"_{plaatje}_\" Naam=\"_{naam}_\">_{ITEMREGELS}_</Groep>_{HEADER}_";
            var namen = new[] { "HEADER", "ItemRegels" };
            Assert.Equal(new[] { "plaatje", "naam" }, TemplateMerger.GetTokenKeysFromTekst(tekst, namen, TemplateMerger.enumScenarioTokenFilter.AlleenRecordTokens));
            Assert.Equal(new[] { "ITEMREGELS", "HEADER" }, TemplateMerger.GetTokenKeysFromTekst(tekst, namen, TemplateMerger.enumScenarioTokenFilter.AlleenTemplateTokens));
        }

        [Fact]
        public void PopUpImageDefaultsFillParsAndSubsts()
        {
            var root = Config("<Oefening><PopUpImage ID=\"p\" Plaatje=\"_{dier}_.png\" Tekst=\"_{zin}_\"><Par Key=\"dier\" DefaultValue=\"kat\" /><Subst Key=\"zin\" Value=\"de _{dier}_ _{geluid}_\" /><Subst Key=\"geluid\" Value=\"miauwt\" /></PopUpImage></Oefening>");
            DefPopUpImage.SubstDefaultsInPopUpImageNodes(root);
            var node = (XmlElement)root.SelectSingleNode("PopUpImage");
            Assert.Equal("kat.png", node.GetAttribute("Plaatje"));
            Assert.Equal("de kat miauwt", node.GetAttribute("Tekst"));
        }

        [Fact]
        public void SwapExchangesTheCallersValues()
        {
            string a = "a", b = "b";
            Lib.Swap(ref a, ref b);
            Assert.Equal("ba", a + b);
        }

        [Fact]
        public void UnpackingOverALongerFileLeavesOnlyThePackedBytes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "kwis_pack_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string bron = Path.Combine(dir, "bron.xml");
                File.WriteAllText(bron, "<Vragen />");
                var segment = BufferSegment.CreateFromFile(bron, "resources.dat", "vragen.xml", 0);
                File.WriteAllBytes(Path.Combine(dir, "resources.dat"), segment.EmptyBuffer());
                var index = new XmlDocument();
                index.AppendChild(index.CreateElement("Index"));
                segment.AddToTree(index.DocumentElement);
                index.Save(Path.Combine(dir, "index.xml"));
                // A scenario run unpacks its theme files over the output of an earlier run.
                string doel = Path.Combine(dir, "vragen.xml");
                File.WriteAllText(doel, "<Vragen><Groep Naam=\"oud\" /></Vragen>");

                Assert.True(DataPack.Create(dir, "resources.dat", "index.xml").TryUnpack("vragen.xml", doel, true));
                Assert.Equal("<Vragen />", File.ReadAllText(doel));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
