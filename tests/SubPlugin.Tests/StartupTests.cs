/*
 * Checks what the plug-in did while the shared fixture started it: registration, remote log
 * settings, subscription, the section and image upload, the first booking, order and item sync,
 * and the debug export file. Most assertions read StartupPlatform rather than Platform, so they
 * still see the startup traffic after another test has restarted the platform.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Resto.Front.Api;
using SubPlugin.Services;
using SubPlugin.Utils;
using Xunit;

namespace SubPlugin.Tests
{
    [Collection("plugin")]
    public class StartupTests
    {
        private readonly PluginFixture _fixture;

        public StartupTests(PluginFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void Run_OnRegisteredPos_TakesRemoteLogSettingsAndSubscribes()
        {
            Assert.True(SubPlugin.IsRegistered);
            Assert.Equal(_fixture.HwId, SubPlugin.HwId);
            // The host comes from the subPluginConfig.json that the fixture wrote before Run.
            Assert.Equal("127.0.0.1", UdpLogger.LogServerHost);
            // Polls the current Platform, so this also has to hold for a server that replaced the
            // original one.
            PluginFixture.WaitFor(() => _fixture.Platform.SubscriberCount > 0);
        }

        [Fact]
        public void GetDllNamesToLoad_NamesTheWindowLibrary()
        {
            // FluentWPF.dll is the only extra library the plug-in asks the host to load.
            Assert.Equal(new[] {"FluentWPF.dll"}, _fixture.Plugin.GetDllNamesToLoad());
        }

        [Fact]
        public void SectionSync_SendsSchemaAndUploadsImageInChunks()
        {
            // The fixture put its 10000-byte image into the first section of pos.json, and this
            // check expects that section to be "Main hall".
            var hall = _fixture.StartupPlatform.Sections.Single(s => s.Name == "Main hall");
            // The MD5 is computed here over the same bytes; the platform keys the joined upload by
            // it.
            var checksum = FileUtils.CalculateMd5(_fixture.Image);
            Assert.Equal(3, hall.Tables.Count);
            // The schema is sent with the same id as its section.
            Assert.Equal(hall.Id, hall.Schema.Id);
            Assert.Single(hall.Schema.Marks);
            Assert.Equal(checksum, hall.Schema.Images.Single().Checksum);
            // Only the first of the three tables is placed on the schema.
            Assert.Equal(hall.Tables[0].Id, hall.Schema.Tables.Single().Table.Id);
            Assert.Single(hall.Schema.Rectangles);
            Assert.Single(hall.Schema.Ellipses);
            // A section with no schema is sent with a null Schema.
            Assert.Null(_fixture.StartupPlatform.Sections.Single(s => s.Name == "Terrace").Schema);

            // 10000 bytes go out as three chunks that the platform joins and checks against the MD5.
            Assert.Equal(_fixture.Image, _fixture.StartupPlatform.Images[checksum]);
        }

        [Fact]
        public void FirstSyncRounds_CarryThePosData()
        {
            // The first round is the one sent during startup.
            var sync = _fixture.StartupPlatform.Syncs.First();
            Assert.Contains(sync.Bookings, b => b.Guid == PluginFixture.OpenReserveId.ToString()
                                                && b.Order.Id == PluginFixture.OrderId.ToString());
            Assert.Contains(sync.Bookings, b => b.Guid == PluginFixture.ClosedReserveId.ToString()
                                                && b.CancelReason == Com.Zenretec.Platform.Protobuf.Dto.Input.BookingInDtoV1.Types.CancelReason.NoGuests);
            // The FullSum of 130 checked below is the outer order's 100 plus the nested order's
            // 30.
            Assert.Equal(4, sync.Orders.Count);
            // The nested closed order of two guests is merged into the enclosing one once.
            Assert.Equal(130, sync.Orders.Single(o => o.Id == PluginFixture.OuterOrderId.ToString()).FullSum);

            // The deleted item of the closed order is left out.
            var items = _fixture.StartupPlatform.ItemSyncs.First().Items;
            // The outer order counts 2 items: its own plus the one from the nested order merged
            // into it.
            Assert.Equal(5, items.Count);
            Assert.Equal(2, items.Count(i => i.OrderId == PluginFixture.OrderId.ToString()));
            Assert.Equal(2, items.Count(i => i.OrderId == PluginFixture.OuterOrderId.ToString()));
        }

        [Fact]
        public void DebugExport_WritesSectionsAndReservesBesideThePlugin()
        {
            // The file is deleted first, so the read below can only see what this export wrote.
            var path = Path.Combine(Path.GetDirectoryName(typeof(SubPlugin).Assembly.Location), "debugExport.json");
            File.Delete(path);
            DebugExportService.RunExport();

            var export = JObject.Parse(File.ReadAllText(path));
            var operations = PluginContext.Operations;
            // Assert.Equal on sequences checks order too, so the export must keep the order of
            // GetRestaurantSections and GetReserves.
            Assert.Equal(operations.GetRestaurantSections().Select(s => s.Name),
                export["Sections"].Select(s => (string) s["Name"]));
            Assert.Equal(operations.GetReserves().Select(r => r.Id.ToString()),
                export["Sync"]["Bookings"].Select(b => (string) b["Guid"]));
        }
    }
}
