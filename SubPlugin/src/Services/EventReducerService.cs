/*
 * Collects changed reserves and orders by id, and once a second turns each pending one into a
 * platform event for EventSenderService. Because Add overwrites the entry for an id, three changes
 * to one reserve within a second give a single event built from the last of them. The loop runs on
 * a pool task while SubPlugin.CanRun is true. Each order change yields an order event and, when a
 * reserve for that order is found, a booking event as well.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using SubPlugin.Utils;

namespace SubPlugin.Services
{
    /// <summary>
    /// Keeps only the latest change of each reserve and order and turns them into platform events
    /// once a second.
    /// </summary>
    public static class EventReducerService
    {
        private const int ReduceIntervalMs = 1000;
        private static readonly ConcurrentDictionary<Guid, IReserve> Reserves = new ConcurrentDictionary<Guid, IReserve>();
        private static readonly ConcurrentDictionary<Guid, IOrder> Orders = new ConcurrentDictionary<Guid, IOrder>();

        public static void Add(IReserve reserve)
        {
            // The indexer inserts or replaces, so a newer change overwrites one that has not been
            // sent yet.
            Reserves[reserve.Id] = reserve;
        }

        public static void Add(IOrder order)
        {
            Orders[order.Id] = order;
        }

        public static void Run()
        {
            Task.Run(() =>
            {
                while (SubPlugin.CanRun)
                {
                    // Sleeping at the start of each pass lets changes gather for a full interval
                    // before any are sent.
                    Thread.Sleep(ReduceIntervalMs);
                    // Keys is a snapshot, so an id added during this pass waits for the next one.
                    // TryRemove takes an entry out before its event is built, so a change arriving
                    // afterwards is kept for the next pass.
                    foreach (var id in Reserves.Keys)
                    {
                        if (Reserves.TryRemove(id, out var reserve))
                        {
                            Send(() => new PluginEventInDtoV1 { BookingChanged = MapUtils.ToDto(reserve) });
                        }
                    }

                    foreach (var id in Orders.Keys)
                    {
                        if (Orders.TryRemove(id, out var order))
                        {
                            Send(() => new PluginEventInDtoV1 { OrderChanged = MapUtils.ToDtoPrepaid(order) });
                            // The booking of the order's reserve changes with the order.
                            Send(() =>
                            {
                                // The reserve is looked up when this event is built. With no
                                // match, the result is null, and Send skips it.
                                var reserve = MapUtils.FindReserve(PluginContext.Operations.GetReserves(), order);
                                return reserve == null
                                    ? null
                                    : new PluginEventInDtoV1 { BookingChanged = MapUtils.ToDto(reserve, order) };
                            });
                        }
                    }
                }
            });
        }

        /// <summary>
        /// A change that cannot be mapped is logged and dropped, so the loop goes on; no event (null)
        /// sends nothing.
        /// </summary>
        private static void Send(Func<PluginEventInDtoV1> createEvent)
        {
            try
            {
                var pluginEvent = createEvent();
                if (pluginEvent != null)
                {
                    EventSenderService.Send(pluginEvent);
                }
            }
            catch (Exception e)
            {
                LogUtils.LogError($"Event mapping error t: {e.GetType()}, m: {e.Message}, s: {e.StackTrace}");
            }
        }
    }
}
