/*
 * Supplies the item round for the periodic sync. Each round maps every order that GetOrders
 * returns into one DTO, sends it with SyncItemsV1 and returns it to the base class for logging.
 * Rounds continue while SubPlugin.CoreItemSenderRun is true.
 */
using System.Linq;
using Grpc.Core;
using Resto.Front.Api;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.BookingService;

namespace SubPlugin.Services
{
    /// <summary>
    /// Periodic sync of the POS order items.
    /// </summary>
    public class CoreSyncItemService : CoreSyncService
    {
        public CoreSyncItemService(string hwId) : base(hwId, "Item sync service")
        {
        }

        protected override bool IsRunning => SubPlugin.CoreItemSenderRun;

        protected override object Send(BookingServiceClient client, Metadata metadata)
        {
            var dto = MapUtils.ToDto(PluginContext.Operations.GetOrders(false, false).ToList());
            client.SyncItemsV1(dto, metadata);
            return dto;
        }
    }
}
