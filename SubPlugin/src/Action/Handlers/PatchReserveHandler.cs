/*
 * Applies a partial booking update from the platform to an open reserve in the front system. Each
 * field present in the patch is queued on one edit session, and nothing is committed unless every
 * check passes and the method reaches SubmitChanges at the end. Lookup failures, missing tables
 * and time clashes with other open reserves are reported to the core through SendError and end the
 * update early, leaving the queued edits unsubmitted. Exceptions, such as one from a malformed
 * guid, escape to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Editors.Stubs;
using SubPlugin.Action.Handlers.Interfaces;
using SubPlugin.Api.Http.Reserve;
using SubPlugin.Http;
using SubPlugin.Services;
using SubPlugin.Statuses;
using SubPlugin.Utils;

namespace SubPlugin.Action.Handlers
{
    public class PatchReserveHandler : IActionHandler
    {
        private readonly GrpcUtils _grpcUtils;

        public PatchReserveHandler(GrpcUtils grpcUtils)
        {
            _grpcUtils = grpcUtils;
        }

        public void Handle(PlatformActionOutDtoV1 action)
        {
            LogUtils.LogTrace("Start UpdateReserve");

            var body = action.PatchBooking;
            // Closed reserves are excluded, so patching a closed booking reports BookingNotFound;
            // Guid.Parse throws on a malformed guid.
            var reserve = PluginContext.Operations.GetReserves()
                .Where(r => r.Status != ReserveStatus.Closed).FirstOrDefault(x => x.Id.Equals(Guid.Parse(body.Guid)));

            if (reserve == null)
            {
                LogUtils.LogError("PatchReserveHandler Cant find reserve by id " + body.Guid);
                SendError(body.Id, ErrorCode.BookingNotFound);
                return;
            }

            LogUtils.LogTrace("reserve to update: " + JsonUtils.SerializeObject(reserve));

            var session = PluginContext.Operations.CreateEditSession();
            if (body.Date != null)
            {
                LogUtils.LogTrace("Check Date");
                // The clash check runs before the new start is queued and tests the patched date,
                // duration and tables together, whichever of them are present.
                if (CheckTimes(body, reserve))
                {
                    return;
                }

                session.ChangeReserveEstimatedStartTime(DateTimeUtil.GetDateTimeFromTimestampUniversalUtc(body.Date.Value),
                    reserve);
            }

            if (body.Persons != null)
            {
                LogUtils.LogTrace("Patch field Persons");
                // When the reserve is already bound to an order, that order's estimated guest
                // count is kept in step.
                session.ChangeReserveGuestsCount((int)body.Persons, reserve);
                if (reserve.Order != null)
                {
                    session.ChangeEstimatedOrderGuestsCount((int)body.Persons, reserve.Order);
                }
            }

            if (body.Duration != null)
            {
                LogUtils.LogTrace("Check Duration");
                if (CheckTimes(body, reserve))
                {
                    return;
                }

                session.ChangeReserveDuration(TimeSpan.FromMinutes((int)body.Duration), reserve);
            }

            if (!string.IsNullOrWhiteSpace(body.Comment))
            {
                LogUtils.LogTrace("Patch field Comment");
                session.ChangeReserveComment(body.Comment, reserve);
            }

            var client = reserve.Client;
            if (!string.IsNullOrWhiteSpace(body.Phone))
            {
                var phone = new PhoneDto
                {
                    PhoneValue = body.Phone,
                    IsMain = true,
                };

                // Replaces the client's phone list with this single number marked as main.
                session.ChangeClientPhones(new List<PhoneDto> { phone }, client);
            }

            if (!string.IsNullOrWhiteSpace(body.FirstName) || !string.IsNullOrWhiteSpace(body.LastName))
            {
                // Trimming drops the separator when only one part is given, so a first name alone
                // leaves no trailing space.
                var fullName = body.FirstName + " " + body.LastName;
                session.ChangeClientName(fullName.Trim(), client);
            }

            if (body.Tables != null && body.Tables.Any())
            {
                LogUtils.LogTrace("Check Tables");

                var tables = TableService.GetTables(body.Tables);

                // Every requested table must resolve; e.g. three ids resolving to only two tables
                // fail with TableNotFound.
                if (tables == null || !tables.Count.Equals(body.Tables.Count))
                {
                    LogUtils.LogError($"{nameof(PatchReserveHandler)} Cant find tables for booking ID: {body.Id}");
                    SendError(body.Id, ErrorCode.TableNotFound);
                    return;
                }

                if (CheckTimes(body, reserve))
                {
                    return;
                }

                session.ChangeReserveTables(tables, reserve);
            }

            // Turns the reserve into a banquet only once: when it already has an order, the flag
            // changes nothing.
            if (body.IsBanquet != null && body.IsBanquet.Value && reserve.Order == null)
            {
                // Uses the patched guest count when present, otherwise the reserve's current one.
                var guestCount = body.Persons ?? reserve.GuestsCount;

                var tables = body.Tables == null || !body.Tables.Any()
                    ? reserve.Tables
                    : TableService.GetTables(body.Tables);

                // The order is created unopened and one numbered guest is added per person, so
                // three persons give guests 1 to 3 and zero adds none.
                var order = session.CreateOrder(tables, open: false);
                session.ChangeEstimatedOrderGuestsCount(guestCount, order);
                for (var i = 1; i <= guestCount; i++)
                {
                    session.AddOrderGuest($"Гость {i}", order);
                }

                session.BindReserveToOrder(reserve, order);
            }

            SubPlugin.SubmitChanges(session);
        }

        /// <summary>
        /// Returns true, after reporting TableBusy, when any other open reserve shares a table and
        /// overlaps in time. Each of date, duration and tables falls back to the reserve's current
        /// value when the patch omits it.
        /// </summary>
        private bool CheckTimes(BookingPatchOutDtoV1 data, IReserve reserve)
        {
            var tables = data.Tables != null && data.Tables.Any()
                ? new HashSet<Guid>(data.Tables.Select(t => Guid.Parse(t.Id)))
                : new HashSet<Guid>(reserve.Tables.Select(t => t.Id));

            var date = DateTimeUtil.GetDateTimeFromTimestampUniversalUtc(data.Date) ?? reserve.EstimatedStartTime;
            var duration = data.Duration ?? reserve.Duration.TotalMinutes;

            // Intervals are half-open: with this reserve at 18:00 for 120 minutes, one starting at
            // 20:00 does not clash, while one at 19:00 for 60 minutes does (19:00 < 20:00 and
            // 20:00 > 18:00).
            var reserves = PluginContext.Operations.GetReserves()
                .Where(res =>
                    res.Id != reserve.Id
                    && res.Tables.Any(t => tables.Contains(t.Id))
                    && (res.EstimatedStartTime < date.AddMinutes(duration) &&
                        res.EstimatedStartTime + res.Duration > date)
                    && res.Status != ReserveStatus.Closed)
                .ToList();

            if (!reserves.Any())
            {
                return false;
            }

            LogUtils.LogTrace($"Intersect reserves: {JsonUtils.SerializeObject(reserves)}");
            SendError(data.Id, ErrorCode.TableBusy);
            return true;
        }

        /// <summary>
        /// Reports the booking as failed with the given code, using its numeric id, not its guid; a
        /// failure of the gRPC call propagates to the caller.
        /// </summary>
        private void SendError(long id, ErrorCode code)
        {
            var changeStatusDto = new CoreReserveChangeStatusRequestDto
            {
                Id = id,
                State = BookingState.Error,
                ErrorCode = code
            };

            LogUtils.LogTrace($"Set status to Core for id {id} state = {changeStatusDto.State}");
            _grpcUtils.ChangeReserveStatus(changeStatusDto);
        }
    }
}
