/*
 * Makes changes in the POS through edit sessions, or raises notices through MessageUtils, then
 * checks what the test platform receives as events. A reserve edited three times must arrive as
 * one booking event. An order change must arrive both as an order event and inside the booking of
 * its reserve. A notice sent while the platform is restarting must still arrive once it is back.
 * One test checks MapUtils.FindReserve against the POS directly, with no platform involved.
 */
using System;
using System.Linq;
using Resto.Front.Api;
using SubPlugin.Utils;
using Xunit;

namespace SubPlugin.Tests
{
    /// <summary>
    /// POS changes and notices as they reach the platform: host notifications, the observers,
    /// EventReducerService and EventSenderService.
    /// </summary>
    [Collection("plugin")]
    public class ForwardingTests
    {
        private readonly PluginFixture _fixture;

        public ForwardingTests(PluginFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ReserveChanges_ArriveAsOneBookingChangedEventWithTheLastState()
        {
            var operations = PluginContext.Operations;
            var session = operations.CreateEditSession();
            var reserve = session.CreateReserve(new DateTime(2025, 9, 1, 12, 0, 0),
                operations.GetReserves().First().Client, new[] {operations.GetRestaurantSections()[1].Tables[0]});
            SubPlugin.SubmitChanges(session);
            // Each comment is submitted in its own session, which gives three separate reserve
            // changes.
            foreach (var comment in new[] {"first", "second", "last"})
            {
                session = operations.CreateEditSession();
                session.ChangeReserveComment(comment, reserve);
                SubPlugin.SubmitChanges(session);
            }

            PluginFixture.WaitFor(() => _fixture.Platform.Events.Any(e => e.BookingChanged?.Guid == reserve.Id.ToString()));
            // After the first event arrives, the pause gives any later event time to come in.
            // Single then fails if the changes came as more than one event.
            System.Threading.Thread.Sleep(2500);
            Assert.Equal("last", _fixture.Platform.Events.Single(e => e.BookingChanged?.Guid == reserve.Id.ToString())
                .BookingChanged.Comment);
        }

        [Fact]
        public void OrderChange_ArrivesAsOrderChangedAndTheBookingOfItsReserve()
        {
            var order = PluginContext.Operations.GetOrders(false, false).Single(o => o.Id == PluginFixture.OrderId);
            var session = PluginContext.Operations.CreateEditSession();
            // The waits below read order.EstimatedGuestsCount after the submit, so they expect the
            // order object from GetOrders to show the raised count.
            session.ChangeEstimatedOrderGuestsCount(order.EstimatedGuestsCount + 1, order);
            SubPlugin.SubmitChanges(session);

            var events = _fixture.Platform.Events;
            PluginFixture.WaitFor(() => events.Any(e => e.OrderChanged?.Persons == order.EstimatedGuestsCount)
                                        && events.Any(e => e.BookingChanged?.Order?.Persons == order.EstimatedGuestsCount));
            // The booking event that carries the order must belong to the fixture's open reserve,
            // the reserve that order is linked to.
            Assert.Equal(PluginFixture.OpenReserveId.ToString(),
                events.Last(e => e.BookingChanged?.Order?.Persons == order.EstimatedGuestsCount).BookingChanged.Guid);
        }

        [Fact]
        public void ReserveSearchOfAnOrderWithoutReserve_PassesReservesWithoutClient()
        {
            var operations = PluginContext.Operations;
            var session = operations.CreateEditSession();
            // A reserve with a null client, on another table and years after the others, so that
            // FindReserve meets a reserve without a client.
            session.CreateReserve(new DateTime(2031, 1, 1, 12, 0, 0), null, new[] {operations.GetRestaurantSections()[1].Tables[1]});
            SubPlugin.SubmitChanges(session);

            var order = operations.GetOrders(false, false).Single(o => o.Id == PluginFixture.OuterOrderId);
            // FindReserve must get past the client-less reserve without failing and find no
            // reserve for this order.
            Assert.Null(MapUtils.FindReserve(operations.GetReserves(), order));
        }

        [Fact]
        public void Notice_ArrivesAsMessageEvent_AlsoAfterAFailedSend()
        {
            MessageUtils.WarnMessage("W1", "first notice");
            PluginFixture.WaitFor(() => _fixture.Platform.Events.Any(e => e.Message?.Code == "W1"));

            // Sent while the platform is down, kept and sent again once it is back.
            _fixture.RestartPlatform(TimeSpan.FromSeconds(3), () => MessageUtils.ErrorMessage("E1", "second notice"));
            PluginFixture.WaitFor(() => _fixture.Platform.Events.Any(e => e.Message?.Code == "E1"), 60);
            // Single also checks that the kept notice reached the platform only once.
            Assert.Equal("second notice", _fixture.Platform.Events.Single(e => e.Message?.Code == "E1").Message.Text);
        }
    }
}
