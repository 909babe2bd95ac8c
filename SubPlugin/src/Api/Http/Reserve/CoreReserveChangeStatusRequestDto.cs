/*
 * Carries a booking status change, with an optional reserve Guid and an error code, into
 * GrpcUtils.ChangeReserveStatus.
 */
using System;
using SubPlugin.Statuses;

namespace SubPlugin.Api.Http.Reserve
{
    public class CoreReserveChangeStatusRequestDto
    {
        public long Id { get; set; }

        public BookingState State { get; set; }

        public Guid? Guid { get; set; }

        public ErrorCode ErrorCode { get; set; }
    }
}
