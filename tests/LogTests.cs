/*
 * Checks that the native logger writes formatted lines to vc.log by counting the file's lines
 * before an action and returning only those added after it. Test parallelization is disabled for
 * the assembly, so no other test can append to vc.log while lines are being counted.
 */
using System;
using System.IO;
using System.Linq;
using vc_cli;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace vc_cli.Tests
{
    public class LogTests
    {
        // The lines the native logger appended to vc.log during action.
        internal static string[] LinesLoggedBy(Action action)
        {
            // A missing vc.log counts as zero prior lines. The file must exist once the action has
            // run.
            int before = File.Exists("vc.log") ? File.ReadAllLines("vc.log").Length : 0;
            action();
            string[] lines = File.ReadAllLines("vc.log");
            return lines.Skip(before).ToArray();
        }

        [Fact]
        public void DebugAndErrorLinesReachTheLogFormatted()
        {
            string[] lines = LinesLoggedBy(() =>
            {
                util_cli.Logger.getInstance().debug("joined {0} as {1}", new object[] { "room", "cid-1" });
                // With an empty argument array the placeholder is written unchanged.
                util_cli.Logger.getInstance().error("no arguments keep {0}", new object[] { });
            });
            Assert.Equal(new[] { "DEBUG joined room as cid-1", "ERROR no arguments keep {0}" }, lines);
        }

        [Fact]
        public void InvalidProxySettingExceptionLogsItsMessage()
        {
            string[] lines = LinesLoggedBy(() =>
            {
                HttpProxySetting setting = new HttpProxySetting("proxy.local", 8080, true);
                Assert.Equal("proxy.local", setting.getHost());
                Assert.Equal("", setting.getUsername());
                // Merely constructing the exception, without throwing it, already logs an ERROR
                // line with its message.
                new HttpProxySetting.InvalidProxySettingException("port out of range");
            });
            Assert.Equal(new[] { "ERROR InvalidProxySettingException(port out of range)" }, lines);
        }
    }
}
