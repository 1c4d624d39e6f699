extern alias Kwis;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using Kwis::Obraro;
using Xunit;

namespace Suite.Tests.Kwis
{
    /// <summary>
    /// The dealing of a level's questions into stacks (LevelManager.GetRandomStapels). LevelManager
    /// cannot load under Mono (IDefManager.CreateLevel takes a WPF Grid), so its dealing region is
    /// compiled from src/LevelManager.cs against Kwis. The definitions are made without their xml
    /// constructors, which resolve picture paths through StartupPars (a WPF RenderMode).
    /// </summary>
    public class DealingTests
    {
        static readonly string Root = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "002_Obraro");

        static readonly Lazy<MethodInfo> GetRandomStapels = new Lazy<MethodInfo>(() =>
        {
            string src = File.ReadAllText(Path.Combine(Root, "src", "LevelManager.cs"));
            int begin = src.IndexOf("#region Data omzetten naar werk"), end = src.IndexOf("#endregion", begin);
            string code = "using System; using System.Collections.Generic; namespace Obraro { static class Deler { static Random _randomGenerator = new Random();\n"
                + src.Substring(begin, end - begin) + "#endregion\n} }";
            var r = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll", typeof(Stapel).Assembly.Location }) { GenerateInMemory = true }, code);
            Assert.False(r.Errors.HasErrors, string.Join("\n", r.Errors.Cast<CompilerError>()));
            return r.CompiledAssembly.GetType("Obraro.Deler").GetMethod("GetRandomStapels", BindingFlags.NonPublic | BindingFlags.Static);
        });

        static T Def<T>(params object[] waarden)
        {
            object def = FormatterServices.GetUninitializedObject(typeof(T));
            typeof(DefBase).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(def, null);
            for (int i = 0; i < waarden.Length; i += 2)
                typeof(T).GetProperty((string)waarden[i]).SetValue(def, waarden[i + 1]);
            return (T)def;
        }

        static List<Stapel> Deel(XmlDocument doc, int aantalStapels, int stapelHoogte)
        {
            var groepen = new List<DefGroep>();
            foreach (XmlElement g in doc.SelectNodes("//Groep"))
            {
                var groep = Def<DefGroep>("Naam", g.GetAttribute("Naam"));
                groep.Items = new List<DefItem>();
                foreach (XmlElement i in g.SelectNodes("Item"))
                {
                    var item = Def<DefItem>("MediaNaam", i.GetAttribute("MediaNaam"), "Groep", groep.Naam);
                    item.Opties = new List<DefOptie>();
                    groep.Items.Add(item);
                }
                groepen.Add(groep);
            }
            var media = doc.SelectNodes("//MediaItem").Cast<XmlElement>().Select(m => Def<DefMediaItem>("Naam", m.GetAttribute("Naam"))).ToList();
            var herhaling = Def<HerhalingDef>("AantalStapels", aantalStapels, "StapelHoogte", stapelHoogte);
            return (List<Stapel>)GetRandomStapels.Value.Invoke(null, new object[] { herhaling, groepen, media });
        }

        static XmlDocument Laad(string pad)
        {
            var doc = new XmlDocument();
            doc.Load(pad);
            return doc;
        }

        [Fact]
        public void TheShippedQuizDealsItsStacksInFull()
        {
            var doc = Laad(Path.Combine(Root, "Resources", "Config.xml"));
            var h = (XmlElement)doc.SelectSingleNode("//Herhaling");
            int aantal = int.Parse(h.GetAttribute("AantalStapels")), hoogte = int.Parse(h.GetAttribute("StapelHoogte"));
            var stapels = Deel(doc, aantal, hoogte);
            Assert.Equal(aantal, stapels.Count);
            Assert.All(stapels, s => Assert.Equal(hoogte, s.VragenOpStapel));
        }

        [Fact]
        public void EachScenarioDealsAStackFromTheExampleInput()
        {
            string dir = Path.Combine(Root, "Examples", "ScenarioInput");
            var doc = Laad(Path.Combine(dir, "vragen.xml"));
            // The scenarios copy the pictures from Content and score the first option as right.
            foreach (XmlAttribute pad in doc.SelectNodes("//@Plaatje|//@Bestand"))
                Assert.True(File.Exists(Path.Combine(dir, "Content", pad.Value)), pad.Value);
            foreach (XmlElement optie in doc.SelectNodes("//Item/Optie[1]"))
                Assert.Equal("1", optie.GetAttribute("Waarde"));
            foreach (var scenario in new[] { typeof(PlaatjeDanVraag), typeof(PlaatjeMetVraag), typeof(Triviant) })
            {
                string tekst = (string)scenario.GetMethod("GetRootTemplateTekst", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                int hoogte = int.Parse(Regex.Match(tekst, "StapelHoogte=\"(\\d+)\"").Groups[1].Value);
                Assert.Single(Deel(doc, doc.SelectNodes("//Groep").Count, hoogte));
            }
        }

        [Fact]
        public void EveryQuestionFromAnItemKeepsTheLayoutOfEachSlot()
        {
            var slots = Enumerable.Range(0, 4).Select(i => new double[] { 200, 126 + 46 * i, 320, 52 }).ToArray();
            var item = Def<DefItem>();
            item.Opties = slots.Select(s => Def<DefOptie>("OptieMaatArray", s)).ToList();
            // The levels of a section build their questions again from the same items.
            for (int n = 0; n < 10; n++)
            {
                Assert.Equal(slots, new Vraag(item, Def<HerhalingDef>("SchudOpties", true)).Opties.Select(o => o.OptieMaatArray));
                Assert.Equal(slots, new Vraag(item, Def<HerhalingDef>()).Opties.Select(o => o.OptieMaatArray));
            }
        }
    }
}
