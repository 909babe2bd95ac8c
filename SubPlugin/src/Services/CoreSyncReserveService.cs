/*
 * Supplies the reserve round for the periodic sync. Each round maps all reserves together with the
 * current order list into one DTO, sends it with SyncV1 and returns it to the base class for
 * logging. Rounds continue while SubPlugin.CoreReserveSenderRun is true.
 */
using System.Linq;
using Grpc.Core;
using Resto.Front.Api;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.BookingService;

namespace SubPlugin.Services
{
    /// <summary>
    /// Periodic sync of the POS reserves and orders.
    /// </summary>
    public class CoreSyncReserveService : CoreSyncService
    {
        public CoreSyncReserveService(string hwId) : base(hwId, "Reserve sync service")
        {
        }

        protected override bool IsRunning => SubPlugin.CoreReserveSenderRun;

        protected override object Send(BookingServiceClient client, Metadata metadata)
        {
            var orders = PluginContext.Operations.GetOrders(false, false).ToList();
            var dto = MapUtils.ToDto(PluginContext.Operations.GetReserves(), orders);
            client.SyncV1(dto, metadata);
            return dto;
        }
    }
}
