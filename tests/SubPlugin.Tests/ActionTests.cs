/*
 * Drives platform booking and settings actions into the plug-in, then checks the POS reserves, the
 * booking status updates the test platform records, and the saved config file. Most tests call a
 * GenericActionHandler directly, one pushes its action through the platform's action stream, and
 * the last calls CreateReserveActionHandler.Confirm. Tests in the "plugin" collection share one
 * fixture and POS and run one at a time, so each test books its own reserve at its own hour and
 * table. Status updates are matched by action Id, which is why every test uses Ids no other test
 * uses (11, 21–23, 31, 32, 41–43).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using SubPlugin.Action.Handlers;
using SubPlugin.Api.Http.Table;
using SubPlugin.Config;
using SubPlugin.Http;
using SubPlugin.Services;
using SubPlugin.Utils;
using Xunit;
using BookingErrorCode = Com.Zenretec.Platform.Protobuf.Dto.Input.BookingUpdateInDtoV1.Types.BookingErrorCode;
using ProtoBookingState = Com.Zenretec.Platform.Protobuf.Dto.Input.BookingUpdateInDtoV1.Types.BookingState;
using PluginLogLevel = Com.Zenretec.Platform.Protobuf.Dto.Output.PluginLoggingSettingsOutDtoV1.Types.PluginLogLevel;

namespace SubPlugin.Tests
{
    /// <summary>
    /// Platform actions as the action queue hands them on: through GenericActionHandler, and once
    /// from the platform's action stream.
    /// </summary>
    [Collection("plugin")]
    public class ActionTests
    {
        /// <summary>
        /// These must be ids of tables in the POS data, because CreateReserve looks them up with
        /// GetTableById and the patches name them.
        /// </summary>
        private const string Table1 = "20000000-0000-0000-0000-000000000001";
        private const string Table4 = "20000000-0000-0000-0000-000000000004";
        private const string Table5 = "20000000-0000-0000-0000-000000000005";
        private readonly PluginFixture _fixture;
        private readonly GenericActionHandler _handler;

        public ActionTests(PluginFixture fixture)
        {
            _fixture = fixture;
            // The same handler serves every test in the class, and it is tied to the fixture's
            // hardware id.
            _handler = new GenericActionHandler(fixture.HwId);
        }

        private static IReserve Reserve(Guid id)
        {
            // Reads the reserve again from the POS after a change. Single throws if no reserve has
            // the id, or if more than one does.
            return PluginContext.Operations.GetReserves().Single(r => r.Id == id);
        }

        /// <summary>
        /// An open reserve of its own for each test, on the given table, 2025-07-01 12:00 for 2 hours.
        /// </summary>
        private static IReserve CreateReserve(string tableId, int hour = 12)
        {
            var operations = PluginContext.Operations;
            var session = operations.CreateEditSession();
            // The client is taken from the first reserve already in the POS, so the data needs at
            // least one reserve. With hour 15, for example, the reserve starts at 15:00.
            var stub = session.CreateReserve(new DateTime(2025, 7, 1, hour, 0, 0),
                operations.GetReserves().First().Client, new[] {operations.GetTableById(Guid.Parse(tableId))});
            // A two-hour window: hour 15 holds the table from 15:00 to 17:00, which is the window
            // the busy-table case below overlaps.
            session.ChangeReserveDuration(TimeSpan.FromHours(2), stub);
            SubPlugin.SubmitChanges(session);
            // The session's stub only carries the Id, so the reserve is read back from the POS to
            // get its submitted state.
            return Reserve(stub.Id);
        }

        private BookingUpdateInDtoV1 WaitForStatus(long id)
        {
            // Polls until any status update for this action Id has arrived. Last then picks the
            // newest one if more than one was sent.
            PluginFixture.WaitFor(() => _fixture.Platform.BookingUpdates.Any(u => u.Id == id));
            return _fixture.Platform.BookingUpdates.Last(u => u.Id == id);
        }

        /// <summary>
        /// Sent as the program receives it: pushed by the platform through the plug-in's action
        /// subscription and queue to the handler.
        /// </summary>
        [Fact]
        public void Patch_ChangesEveryFieldOfTheReserve()
        {
            // Hour 9 on table 4 keeps this window clear of the 16:00 reserve on the same table in
            // the busy-table case.
            var reserve = CreateReserve(Table4, 9);
            var date = new DateTime(2025, 7, 2, 18, 0, 0);
            // Waits until the plug-in has subscribed to the action stream, so the push below has a
            // receiver.
            PluginFixture.WaitFor(() => _fixture.Platform.SubscriberCount > 0);
            _fixture.Platform.Push(new PlatformActionOutDtoV1
            {
                PatchBooking = new BookingPatchOutDtoV1
                {
                    Id = 11, Guid = reserve.Id.ToString(), Date = DateTimeUtil.GetSecondsFromDateTime(date),
                    Persons = 5, Duration = 90, Comment = "Birthday", Phone = "+79990000001",
                    FirstName = "Olga", LastName = "Ivanova", IsBanquet = true,
                    Tables = {new TableOutDtoV1 {Id = Table5}}
                }
            });

            // The change is forwarded once it is submitted.
            PluginFixture.WaitFor(() => _fixture.Platform.Events.Any(e =>
                e.BookingChanged?.Guid == reserve.Id.ToString() && e.BookingChanged.Persons == 5));
            reserve = Reserve(reserve.Id);
            // The expected start is the pushed seconds read back as UTC by the same utility, not
            // the local date itself.
            Assert.Equal(DateTimeUtil.GetDateTimeFromTimestampUniversalUtc(DateTimeUtil.GetSecondsFromDateTime(date)),
                reserve.EstimatedStartTime);
            Assert.Equal(5, reserve.GuestsCount);
            Assert.Equal(TimeSpan.FromMinutes(90), reserve.Duration);
            Assert.Equal("Birthday", reserve.Comment);
            Assert.Equal("+79990000001", reserve.Client.Phones.Single().Value);
            // First and last name are stored together as one client name, joined by a space.
            Assert.Equal("Olga Ivanova", reserve.Client.Name);
            Assert.Equal(Table5, reserve.Tables.Single().Id.ToString());
            // A banquet gets an order with one guest per person.
            Assert.Equal(5, reserve.Order.EstimatedGuestsCount);
            // A patch that succeeds sends no status update for its action Id.
            Assert.DoesNotContain(_fixture.Platform.BookingUpdates, u => u.Id == 11);
        }

        [Fact]
        public void Patch_ReportsBookingNotFoundTableNotFoundAndTableBusy()
        {
            // A Guid that matches no reserve is reported as BookingNotFound.
            _handler.Handle(new PlatformActionOutDtoV1
            {
                PatchBooking = new BookingPatchOutDtoV1 {Id = 21, Guid = Guid.NewGuid().ToString(), Persons = 3}
            });
            Assert.Equal(BookingErrorCode.BookingNotFound, WaitForStatus(21).ErrorCode);

            var reserve = CreateReserve(Table1, 15);
            // One known table next to one unknown Guid is enough for TableNotFound, even though
            // table 1 exists.
            _handler.Handle(new PlatformActionOutDtoV1
            {
                PatchBooking = new BookingPatchOutDtoV1
                {
                    Id = 22, Guid = reserve.Id.ToString(), Persons = 3,
                    Tables = {new TableOutDtoV1 {Id = Table1}, new TableOutDtoV1 {Id = Guid.NewGuid().ToString()}}
                }
            });
            Assert.Equal(BookingErrorCode.TableNotFound, WaitForStatus(22).ErrorCode);

            // Another open reserve holds table 4 at 16:00, inside the new window of 14:00 for 3 hours.
            CreateReserve(Table4, 16);
            // The window 14:00 plus 180 minutes runs to 17:00 and covers the 16:00–18:00 reserve
            // already on table 4.
            _handler.Handle(new PlatformActionOutDtoV1
            {
                PatchBooking = new BookingPatchOutDtoV1
                {
                    Id = 23, Guid = reserve.Id.ToString(), Persons = 3, Duration = 180,
                    Date = DateTimeUtil.GetSecondsFromDateTime(new DateTime(2025, 7, 1, 14, 0, 0)),
                    Tables = {new TableOutDtoV1 {Id = Table4}}
                }
            });
            var status = WaitForStatus(23);
            Assert.Equal(ProtoBookingState.Error, status.State);
            Assert.Equal(BookingErrorCode.TableBusy, status.ErrorCode);

            // No failed patch changed anything.
            reserve = Reserve(reserve.Id);
            // GuestsCount is still 0, as CreateReserve never sets it, and the table is still table
            // 1. So none of the three patches with Persons = 3 was applied.
            Assert.Equal(0, reserve.GuestsCount);
            Assert.Equal(Table1, reserve.Tables.Single().Id.ToString());
        }

        [Fact]
        public void Cancel_ClosesTheReserve()
        {
            // Hour 8 on table 5 keeps this window apart from the patch test's reserve on table 5.
            var reserve = CreateReserve(Table5, 8);
            _handler.Handle(new PlatformActionOutDtoV1
            {
                CancelBooking = new BookingCancelOutDtoV1 {Id = 31, Guid = reserve.Id.ToString()},
                Params = new PlatformActionOutDtoV1.Types.ParamsOutDtoV1()
            });

            reserve = Reserve(reserve.Id);
            // A platform cancel closes the reserve with the Decline reason, and like a successful
            // patch it sends no status update.
            Assert.Equal(ReserveStatus.Closed, reserve.Status);
            Assert.Equal(ReserveCancelReason.Decline, reserve.CancelReason);
            Assert.DoesNotContain(_fixture.Platform.BookingUpdates, u => u.Id == 31);
        }

        /// <summary>
        /// A closed reserve cannot be cancelled: the first cancel fails and is reported as Internal;
        /// the same cancel resent is dropped.
        /// </summary>
        [Fact]
        public void CancelOfAClosedReserve_ReportsInternalError_UnlessResent()
        {
            // Internal updates from other tests in the collection are counted first, so
            // Skip(before) leaves only those sent here.
            var before = _fixture.Platform.BookingUpdates.Count(u => u.ErrorCode == BookingErrorCode.Internal);
            // The same action Id 32 goes first as new and then with IsResending set.
            foreach (var resending in new[] {false, true})
            {
                _handler.Handle(new PlatformActionOutDtoV1
                {
                    CancelBooking = new BookingCancelOutDtoV1 {Id = 32, Guid = PluginFixture.ClosedReserveId.ToString()},
                    Params = new PlatformActionOutDtoV1.Types.ParamsOutDtoV1 {IsResending = resending}
                });
            }

            var status = _fixture.Platform.BookingUpdates.Where(u => u.ErrorCode == BookingErrorCode.Internal)
                .Skip(before).Single();
            Assert.Equal(ProtoBookingState.Error, status.State);
            // The closed reserve from the data file keeps its NoGuests reason, so neither cancel
            // changed it.
            Assert.Equal(ReserveCancelReason.NoGuests, Reserve(PluginFixture.ClosedReserveId).CancelReason);
        }

        [Fact]
        public void PatchSettings_AppliesLevelsAndSavesThemInTheConfigFile()
        {
            // The finally block puts the local level back to Info for the other tests. The remote
            // level needs no reset, since the action leaves it at Info.
            try
            {
                _handler.Handle(new PlatformActionOutDtoV1
                {
                    PatchSettings = new PlatformActionOutDtoV1.Types.SettingsOutDtoV1
                    {
                        Logging = new PluginLoggingSettingsOutDtoV1
                        {
                            LocalLogLevel = PluginLogLevel.Trace, RemoteLogLevel = PluginLogLevel.Unspecified
                        }
                    }
                });

                // Trace from the platform is applied to the running plug-in as it is.
                Assert.Equal(LogLevel.Trace, SubPlugin.SubPluginLogLevel);
                // A level the platform leaves unset becomes Info.
                Assert.Equal(LogLevel.Info, SubPlugin.SubPluginRemoteLogLevel);
                // The config file written to disk is read back to check that both levels are
                // saved.
                var saved = JsonConvert.DeserializeObject<SubPluginConfiguration>(File.ReadAllText(SubPlugin.FullConfigFilePath));
                Assert.Equal(LogLevel.Trace, saved.LogLevel);
                Assert.Equal(LogLevel.Info, saved.RemoteLogLevel);
                // The save keeps the other settings, shown here by the port still pointing at the
                // test platform.
                Assert.Equal(_fixture.Platform.Port, saved.Port);
            }
            finally
            {
                SubPlugin.SubPluginLogLevel = LogLevel.Info;
            }
        }

        [Fact]
        public void CreateAfterWindow_CreatesClientAndReserve_OrReportsTheDecline()
        {
            // Builds its own CreateReserveActionHandler to call Confirm directly, skipping the
            // handler's earlier steps.
            var handler = new CreateReserveActionHandler(new GrpcUtils(_fixture.HwId));
            var request = new PlatformActionOutDtoV1
            {
                CreateBooking = new BookingCreateOutDtoV1
                {
                    Id = 41, Persons = 3, Duration = 120, FirstName = " Petr ", LastName = "Smirnov",
                    Phone = "+79995554433", Comment = "By the window",
                    Date = DateTimeUtil.GetSecondsFromDateTime(new DateTime(2025, 8, 1, 19, 0, 0)),
                    Tables = {new TableOutDtoV1 {Id = Table1, Number = 1, Hall = "Main hall"}}
                }
            };

            // The request's tables are turned into window tables for Confirm. Each carries the id,
            // number and hall.
            handler.Confirm(request, TableService.ToWindowDto(request.CreateBooking.Tables));

            var status = WaitForStatus(41);
            Assert.Equal(ProtoBookingState.Accepted, status.State);
            // An accepted booking is reported with the tables it got.
            Assert.Equal(Table1, status.Tables.Single().Id);
            var reserve = Reserve(Guid.Parse(status.Guid));
            Assert.Equal("Petr Smirnov", reserve.Client.Name);
            Assert.Equal("+79995554433", reserve.Client.Phones.Single().Value);
            Assert.Equal(3, reserve.GuestsCount);
            Assert.Equal(TimeSpan.FromMinutes(120), reserve.Duration);
            Assert.Equal("By the window", reserve.Comment);

            // The same phone under another name renames the client instead of creating one.
            request.CreateBooking.Id = 42;
            request.CreateBooking.FirstName = "Pavel";
            // This call passes only the table Id. The second booking is then found through the
            // Guid in its status update.
            handler.Confirm(request, new List<WindowTableDto> {new WindowTableDto {Id = Guid.Parse(Table1)}});
            var second = Reserve(Guid.Parse(WaitForStatus(42).Guid));
            Assert.Equal(reserve.Client.Id, second.Client.Id);
            Assert.Equal("Pavel Smirnov", second.Client.Name);

            request.CreateBooking.Id = 43;
            // Null window tables make Confirm decline the booking instead of creating a reserve.
            handler.Confirm(request, null);
            Assert.Equal(ProtoBookingState.Declined, WaitForStatus(43).State);
        }
    }
}
