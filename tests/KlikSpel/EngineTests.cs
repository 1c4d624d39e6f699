extern alias KlikSpel;
using System.IO;
using System.Linq;
using KlikSpel::Obraro;
using Xunit;

namespace Suite.Tests.KlikSpel
{
    /// <summary>The engine's rules that the game's screens rest on.</summary>
    [Collection("KlikSpel")]
    public class EngineTests
    {
        [Fact]
        public void ANewScoreOutsideTheTopListIsRankedBehindTheLowerFileScoresWhenTheSmallestIsBest()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, Enumerable.Repeat("10|Ann", 11).Concat(Enumerable.Repeat("90|Bob", 3)));
            var lijst = new Ranglijst(file, true, 1);
            lijst.StartAddingScores();
            lijst.AddScore("nieuw", 50);
            lijst.FinishAddingScores();
            Assert.Equal(11, lijst.NewScores["nieuw"].Rank);
        }

        [Fact]
        public void SwapExchangesTheCallersValues()
        {
            string a = "a", b = "b";
            Lib.Swap(ref a, ref b);
            Assert.Equal("ba", a + b);
        }
    }
}
