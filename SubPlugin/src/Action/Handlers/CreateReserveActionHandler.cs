using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Resto.Front.Api;
using SubPlugin.Action.Handlers.Interfaces;
using SubPlugin.Api.Http.Reserve;
using SubPlugin.Api.Http.Table;
using SubPlugin.Api.Window;
using SubPlugin.Http;
using SubPlugin.MessageBox;
using SubPlugin.Services;
using SubPlugin.Statuses;
using SubPlugin.Utils;

namespace SubPlugin.Action.Handlers
{
    /// <summary>
    /// Shows each create request to the cashier in a confirmation window of its own, and creates the
    /// reserve on the tables the cashier confirms.
    /// </summary>
    public class CreateReserveActionHandler : IActionHandler
    {
        private readonly GrpcUtils _grpcUtils;

        public CreateReserveActionHandler(GrpcUtils grpcUtils)
        {
            _grpcUtils = grpcUtils;
        }

        public void Handle(PlatformActionOutDtoV1 action)
        {
            QueueWindow(action);
        }

        /// <summary>
        /// Each request's window runs on a task of its own, so a cancel can close any window that is
        /// open.
        /// </summary>
        public void QueueWindow(PlatformActionOutDtoV1 action)
        {
            LogUtils.LogInfo($"Queue confirmation window for booking id: {action.CreateBooking.Id}");
            Task.Run(() =>
            {
                try
                {
                    Confirm(action, ShowWindow(action));
                }
                catch (Exception e)
                {
                    LogUtils.LogError($"Confirmation window error t: {e.GetType()}, m: {e.Message}, s: {e.StackTrace}");
                    SendError(action.CreateBooking.Id);
                }
            });
        }

        /// <summary>
        /// The step after the window: null tables mean the cashier declined. The client is found or
        /// created by phone, and the reserve is created on the chosen tables in one edit session.
        /// </summary>
        public void Confirm(PlatformActionOutDtoV1 action, List<WindowTableDto> tables)
        {
            var body = action.CreateBooking;
            if (tables == null)
            {
                _grpcUtils.SendWindowDeclined(body.Id);
                return;
            }

            try
            {
                var client = SubPlugin.GetOrCreatePluginClient(action);
                var posTables = TableService.GetTables(tables);
                var session = PluginContext.Operations.CreateEditSession();
                var reserve = session.CreateReserve(DateTimeUtil.GetDateTimeFromTimestampUniversalUtc(body.Date),
                    client, posTables);
                session.ChangeReserveDuration(TimeSpan.FromMinutes(body.Duration), reserve);
                session.ChangeReserveGuestsCount(body.Persons, reserve);
                if (!string.IsNullOrWhiteSpace(body.Comment))
                {
                    session.ChangeReserveComment(body.Comment, reserve);
                }

                SubPlugin.SubmitChanges(session);
                LogUtils.LogInfo($"Reserve {reserve.Id} has been created for booking id: {body.Id}");
                _grpcUtils.SendAccepted(body.Id, reserve.Id, posTables);
            }
            catch (Exception e)
            {
                LogUtils.LogError($"Create reserve error t: {e.GetType()}, m: {e.Message}, s: {e.StackTrace}");
                SendError(body.Id);
            }
        }

        /// <summary>
        /// Kept apart so that only this call reaches the window classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<WindowTableDto> ShowWindow(PlatformActionOutDtoV1 action)
        {
            var body = action.CreateBooking;
            var tables = TableService.ToWindowDto(body.Tables);
            return WindowReserveConfirmationManager.ShowDialog(new WindowData
            {
                RequestDto = action,
                ReserveInfoDto = new WindowReserveInfoDto
                {
                    Id = body.Id,
                    FirstName = body.FirstName,
                    LastName = body.LastName,
                    Phone = body.Phone,
                    Persons = body.Persons,
                    Date = DateTimeUtil.GetDateTimeFromTimestampUniversalUtc(body.Date),
                    Duration = body.Duration,
                    Comment = body.Comment
                },
                Tables = tables,
                TablesMany = TableService.ToWindowDto(body.Tables),
                SelectedTables = tables.Take(1).ToList()
            });
        }

        /// <summary>
        /// A failed status report is only logged.
        /// </summary>
        private void SendError(long id)
        {
            try
            {
                _grpcUtils.ChangeReserveStatus(new CoreReserveChangeStatusRequestDto
                {
                    Id = id,
                    State = BookingState.Error,
                    ErrorCode = ErrorCode.Internal
                });
            }
            catch (Exception e)
            {
                LogUtils.LogInternalError(e);
            }
        }
    }
}
