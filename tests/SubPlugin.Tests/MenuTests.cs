/*
 * Presses the plug-in's plugins-menu buttons through the in-memory POS and answers each input
 * dialog from the queue in a ScriptedViewManager. The tests then check registration and PIN state
 * in SubPlugin, through PinRegister and RegUtils, and count the popups that were shown. Queued
 * inputs are used in order, one per press in these tests.
 */
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using SubPlugin.Services;
using SubPlugin.Utils;
using Xunit;

namespace SubPlugin.Tests
{
    /// <summary>
    /// The two plugins-menu buttons that the plug-in adds to the host: user setup and connect.
    /// </summary>
    [Collection("plugin")]
    public class MenuTests
    {
        /// <summary>
        /// Positions of the two buttons in the host's plugins menu, as passed to
        /// PressPluginsMenuButton.
        /// </summary>
        private const int UserSetupButton = 0;
        private const int ConnectButton = 1;
        private readonly PluginFixture _fixture;

        public MenuTests(PluginFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void Connect_RegistersThePosOnlyWithTheRightPin()
        {
            // Takes this hardware id out of the platform's registered set so registration depends
            // on the PIN entered below.
            _fixture.Platform.RegisteredHwids.TryRemove(_fixture.HwId, out _);
            // Answers, in order: a wrong PIN, null for a cancelled dialog, then the PIN the
            // platform accepts.
            var viewManager = new ScriptedViewManager("0000", null, PluginFixture.RegistrationPin);
            _fixture.Pos.PressPluginsMenuButton(ConnectButton, viewManager);
            // After the wrong PIN, neither the static flag nor the check against the platform
            // reports registration.
            Assert.False(SubPlugin.IsRegistered);
            Assert.False(PinRegister.CheckRegister(new PluginInfoInDtoV1()));

            // A cancelled entry changes nothing and shows nothing.
            _fixture.Pos.PressPluginsMenuButton(ConnectButton, viewManager);
            // The single popup so far is the one from the wrong PIN.
            Assert.Single(viewManager.Messages);

            _fixture.Pos.PressPluginsMenuButton(ConnectButton, viewManager);
            Assert.True(SubPlugin.IsRegistered);
            Assert.True(PinRegister.CheckRegister(new PluginInfoInDtoV1()));
            // The second popup comes from the successful connect.
            Assert.Equal(2, viewManager.Messages.Count);
        }

        [Fact]
        public void UserSetup_TakesOnlyAPinTheHostAccepts()
        {
            try
            {
                // Answers, in order: a PIN the host refuses, an empty entry, then one it accepts.
                var viewManager = new ScriptedViewManager("9999", "", "2222");
                _fixture.Pos.PressPluginsMenuButton(UserSetupButton, viewManager);
                _fixture.Pos.PressPluginsMenuButton(UserSetupButton, viewManager);
                // After two refused entries, the PIN is still the fixture's, both in memory and as
                // RegUtils reads it back.
                Assert.Equal(PluginFixture.UserPin, SubPlugin.Pin);
                Assert.Equal(PluginFixture.UserPin, RegUtils.ReadPinId());

                _fixture.Pos.PressPluginsMenuButton(UserSetupButton, viewManager);
                Assert.Equal("2222", SubPlugin.Pin);
                Assert.Equal("2222", RegUtils.ReadPinId());
                // Each of the three entries showed exactly one popup, the two refusals included.
                Assert.Equal(3, viewManager.Messages.Count);
            }
            finally
            {
                // Puts the fixture PIN back in memory and through RegUtils so later tests in the
                // collection start from it.
                SubPlugin.Pin = PluginFixture.UserPin;
                RegUtils.CreateAndWritePin(PluginFixture.UserPin);
            }
        }
    }
}
