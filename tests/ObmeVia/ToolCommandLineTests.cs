extern alias ObmeVia;
using System.Reflection;
using System.Runtime.Serialization;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    public class ToolCommandLineTests
    {
        // A tool's constructor makes its windows (WPF, which Mono lacks): the tool is taken
        // unconstructed and its own argument reader is called.
        private static string Arg(string[] args, int index)
        {
            var tool = FormatterServices.GetUninitializedObject(typeof(ToolCheck));
            // The reader is declared non-public on ToolLogicBase and is reached by reflection.
            var reader = typeof(ToolLogicBase).GetMethod("GetItemFromCmdLineArg", BindingFlags.Instance | BindingFlags.NonPublic);
            return (string)reader.Invoke(tool, new object[] { args, index });
        }

        [Fact]
        public void ArgumentsCountFromTheKeywordAndAbsolutePathsAreNoSwitches()
        {
            // Indexes count from the tool keyword "tool_check", so index 1 is "/tmp/out". That
            // leading '/' does not make it a switch.
            var args = new[] { "/m=db_update", "istesting", "tool_check", "/tmp/out", "force_normal" };
            Assert.Equal("/tmp/out", Arg(args, 1));
            Assert.Equal("force_normal", Arg(args, 2));
            // An index past the last argument gives an empty string.
            Assert.Equal(string.Empty, Arg(new[] { "tool_version", "x" }, 1));
        }

        [Fact]
        public void ToolKeywordIsFoundInAnyPosition()
        {
            // The chosen tool's constructor is reached, where it stops at its windows here.
            ToolLogicBase.CommandlineArgs = new[] { "/m=db_update", "istesting", "tool_help" };
            var ex = Record.Exception(() => ToolLogicBase.GetToolLogic(null, "TAG", "none.xml"));
            // The static args are reset before asserting, so a failed assert cannot pass them on
            // to other tests.
            ToolLogicBase.CommandlineArgs = null;
            // With no exception the trace is null and the assert fails.
            Assert.Contains("ToolHelp..ctor", ex?.StackTrace);
        }

        [Fact]
        public void SwitchTakesOnlyAKnownValueForItsLetter()
        {
            var sw = new ToolSwitch("m", (int)enumSnapshotSourceType.localfiles, typeof(enumSnapshotSourceType));
            // A switch for another letter and an unknown value for "m" are both ignored, so the
            // default stays.
            sw.ProcessSwitchText("/x=db_update");
            sw.ProcessSwitchText("/m=nonsense");
            Assert.Equal(enumSnapshotSourceType.localfiles, sw.GetCurValue(enumSnapshotSourceType.db_update));
            sw.ProcessSwitchText("/m=db_release");
            // SwitchText keeps the last accepted text.
            Assert.Equal("/m=db_release", sw.SwitchText);
        }

        [Fact]
        public void StatusFlagsAreReadBackByName()
        {
            var status = MonitorStatusString.SetVlagValue("monitorstatus:0000000000", "IsTesting", true);
            Assert.True(MonitorStatusString.IsTesting(status, false));
            // A flag present in the string overrides the default passed in.
            Assert.False(MonitorStatusString.IsInstallationDone(status, true));
            // An empty string yields the default.
            Assert.True(MonitorStatusString.IsLoggingMenuMonitorInteraction(string.Empty, true));
            status = MonitorStatusString.SetVlagValue(status, "IsResponsiveToIxnoDex", true);
            // Automatic mode follows the IsResponsiveToIxnoDex flag.
            Assert.True(MonitorStatusString.IsAutomaticMode(status, false));
        }
    }
}
