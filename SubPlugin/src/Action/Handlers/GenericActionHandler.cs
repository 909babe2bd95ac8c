/*
 * Routes each platform action to the handler for its kind and turns any failure into an error
 * status reported back over gRPC. The constructor builds one GrpcUtils from the hardware id and
 * shares it between the create and patch handlers, while the cancel and settings handlers are
 * built without it. Cancels flagged as resends are filtered first, so a repeated cancel for a
 * missing or closed reserve does nothing.
 */
using System;
using System.Linq;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Resto.Front.Api;
using SubPlugin.Action.Handlers.Interfaces;
using SubPlugin.Api.Http.Reserve;
using SubPlugin.Http;
using SubPlugin.Statuses;
using SubPlugin.Utils;

namespace SubPlugin.Action.Handlers
{
    public class GenericActionHandler : IActionHandler
    {
        private readonly GrpcUtils _grpcUtils;
        private readonly IActionHandler _createHandler;
        private readonly IActionHandler _cancelHandler;
        private readonly IActionHandler _updateHandler;
        private readonly IActionHandler _changeSettingsHandler;

        public GenericActionHandler(string hwId)
        {
            _grpcUtils = new GrpcUtils(hwId);
            _createHandler = new CreateReserveActionHandler(_grpcUtils);
            _cancelHandler = new CancelReserveHandler();
            _updateHandler = new PatchReserveHandler(_grpcUtils);
            _changeSettingsHandler = new ChangeSettingsHandler();
        }

        public void Handle(PlatformActionOutDtoV1 action)
        {
            try
            {
                switch (action.ActionCase)
                {
                    case PlatformActionOutDtoV1.ActionOneofCase.CreateBooking:
                        _createHandler.Handle(action);
                        break;
                    case PlatformActionOutDtoV1.ActionOneofCase.CancelBooking:
                        // A resent cancel is checked against the current reserves first, so
                        // repeating it after the reserve is gone or closed neither reaches the
                        // cancel handler nor raises an error.
                        if (action.Params.IsResending)
                        {
                            var cancelBody = action.CancelBooking;
                            var reserve = PluginContext.Operations.GetReserves()
                                .FirstOrDefault(x => cancelBody.Guid.Equals(x.Id.ToString(), StringComparison.InvariantCulture));
                            if (reserve == null)
                            {
                                LogUtils.LogTrace($"Can't find reserve by guid {cancelBody.Guid}, id {cancelBody.Id}");
                                return;
                            }

                            if (reserve.Status == Resto.Front.Api.Data.Brd.ReserveStatus.Closed)
                            {
                                LogUtils.LogTrace("Reserve already closed");
                                return;
                            }
                        }

                        _cancelHandler.Handle(action);
                        break;
                    case PlatformActionOutDtoV1.ActionOneofCase.PatchBooking:
                        _updateHandler.Handle(action);
                        break;
                    case PlatformActionOutDtoV1.ActionOneofCase.PatchSettings:
                        _changeSettingsHandler.Handle(action);
                        break;
                    // Open-table and empty actions are accepted and ignored.
                    case PlatformActionOutDtoV1.ActionOneofCase.OpenTable:
                        break;
                    case PlatformActionOutDtoV1.ActionOneofCase.None:
                        break;
                }
            }
            catch (Exception e)
            {
                LogUtils.LogError(
                    $"{nameof(GenericActionHandler)} t: {e.GetType()}, m: {e.Message}, s: {e.StackTrace}");

                LogUtils.LogDebug("Send status error to reserve in core");
                var changeStatusDto = new CoreReserveChangeStatusRequestDto
                {
                    Id = action.PatchBooking?.Id ?? default,
                    State = BookingState.Error,
                    ErrorCode = ErrorCode.Internal
                };

                LogUtils.LogTrace($"Set status to Core for id {changeStatusDto.Id} state = {changeStatusDto.State}");

                LogUtils.LogInternalError(e);
                // A failure while reporting the status is logged and swallowed, so no exception
                // leaves Handle.
                try
                {
                    _grpcUtils.ChangeReserveStatus(changeStatusDto);
                }
                catch (Exception grpcE)
                {
                    LogUtils.LogInternalError(grpcE);
                }
            }
        }
    }
}
