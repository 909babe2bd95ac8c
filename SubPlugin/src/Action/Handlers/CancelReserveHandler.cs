using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using SubPlugin.Action.Handlers.Interfaces;
using SubPlugin.MessageBox;
using SubPlugin.Utils;

namespace SubPlugin.Action.Handlers
{
    /// <summary>
    /// Cancels the reserve of a booking; a booking with no reserve may still wait in its
    /// confirmation window, which is then closed.
    /// </summary>
    public class CancelReserveHandler : IActionHandler
    {
        public void Handle(PlatformActionOutDtoV1 action)
        {
            var body = action.CancelBooking;
            var reserve = PluginContext.Operations.GetReserves()
                .FirstOrDefault(x => body.Guid.Equals(x.Id.ToString(), StringComparison.InvariantCulture));

            if (reserve == null)
            {
                LogUtils.LogInfo($"No reserve with guid {body.Guid}, closing the window of booking id {body.Id}");
                CloseWindow(body.Id);
                return;
            }

            var session = PluginContext.Operations.CreateEditSession();
            session.CancelReserve(ReserveCancelReason.Decline, reserve);
            SubPlugin.SubmitChanges(session);
            LogUtils.LogInfo($"Reserve {body.Guid} has been cancelled");
        }

        /// <summary>
        /// Kept apart so that only this call reaches the window classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CloseWindow(long id)
        {
            WindowReserveConfirmationManager.Close(id);
        }
    }
}
