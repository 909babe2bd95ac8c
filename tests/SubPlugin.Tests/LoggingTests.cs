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
        public void RemoteLog_SendsOnlyLevelsUpToTheRemoteLevel_AndErrorsAlways()
        {
            var mark = Guid.NewGuid().ToString();
            try
            {
                SubPlugin.SubPluginRemoteLogLevel = LogLevel.Warn;
                LogUtils.LogInfo("info " + mark);
                LogUtils.LogDebug("debug " + mark);
                LogUtils.LogWarn("warn " + mark);
                SubPlugin.SubPluginRemoteLogLevel = LogLevel.Error;
                LogUtils.LogError("error " + mark);
            }
            finally
            {
                SubPlugin.SubPluginRemoteLogLevel = LogLevel.Info;
            }

            PluginFixture.WaitFor(() => _fixture.Platform.UdpLines.Count(l => l.Contains(mark)) >= 2);
            Thread.Sleep(500);
            var lines = _fixture.Platform.UdpLines.Where(l => l.Contains(mark)).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Contains(lines, l => l.Contains("\"WARN\"") && l.Contains(_fixture.HwId));
            Assert.Contains(lines, l => l.Contains("\"ERROR\""));
        }
    }
}
