extern alias Kwis;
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
    }
}
