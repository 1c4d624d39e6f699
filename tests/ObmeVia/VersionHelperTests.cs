extern alias ObmeVia;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    public class VersionHelperTests
    {
        [Fact]
        public void UpdateIsTakenOnlyForAHigherValidVersion()
        {
            // Parts compare as numbers: 1.10 is above 1.9.
            Assert.True(VersionHelper.VersionIsHigher("1.10.0.0", "1.9.0.0"));
            // An equal version is not higher, and an invalid one never is.
            Assert.False(VersionHelper.VersionIsHigher("1.9", "1.9"));
            Assert.False(VersionHelper.VersionIsHigher("x", "1.0"));
            // An invalid version loses to any valid one.
            Assert.Equal("2.0", VersionHelper.GetMaxVersion("bad", "2.0"));
        }
    }
}
