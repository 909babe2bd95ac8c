/*
 * Checks that remote logging is filtered by its own level. With that level set to Warn, only the
 * warning out of three tagged messages should reach the platform's UDP lines, and that line should
 * carry the level and the hardware id.
 */
using System;
using System.Linq;
using System.Threading;
using SubPlugin.Utils;
using Xunit;

namespace SubPlugin.Tests
{
    [Collection("plugin")]
    public class LoggingTests
    {
        private readonly PluginFixture _fixture;

        public LoggingTests(PluginFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void RemoteLog_SendsOnlyLevelsUpToTheRemoteLevel()
        {
            // A fresh GUID tags this test's messages, so UDP lines from other tests in the shared
            // plug-in never match.
            var mark = Guid.NewGuid().ToString();
            try
            {
                SubPlugin.SubPluginRemoteLogLevel = LogLevel.Warn;
                LogUtils.LogInfo("info " + mark);
                LogUtils.LogDebug("debug " + mark);
                LogUtils.LogWarn("warn " + mark);
            }
            finally
            {
                // Resets the shared plug-in to the Info level written in its config, even if a log
                // call throws, so later tests log as usual.
                SubPlugin.SubPluginRemoteLogLevel = LogLevel.Info;
            }

            PluginFixture.WaitFor(() => _fixture.Platform.UdpLines.Any(l => l.Contains(mark)));
            // The wait stops at the first match, so this pause gives any wrongly sent info or
            // debug line time to arrive and make Single fail.
            Thread.Sleep(500);
            var line = _fixture.Platform.UdpLines.Single(l => l.Contains(mark));
            Assert.Contains("\"WARN\"", line);
            Assert.Contains(_fixture.HwId, line);
        }
    }
}
