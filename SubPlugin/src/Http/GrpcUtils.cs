/*
 * Reports booking outcomes back to the server over gRPC. Each public method builds a
 * BookingUpdateInDtoV1, logs it, then sends it with UpdateBookingV1 through a client made by
 * GrpcUtil.GetGrpcClient, attaching metadata built from the _hwId given to the constructor.
 * ChangeReserveStatus converts the plugin's ErrorCode and BookingState into the proto enums
 * through the two Map overloads. The sends use the blocking unary call and no exception is caught
 * here, so a failed call reaches the caller after its log line is already written.
 */
using System;
using System.Collections.Generic;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Grpc.Core;
using Resto.Front.Api.Data.Organization.Sections;
using SubPlugin.Api.Http.Reserve;
using SubPlugin.Services;
using SubPlugin.Statuses;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.BookingService;
using BookingErrorCode = Com.Zenretec.Platform.Protobuf.Dto.Input.BookingUpdateInDtoV1.Types.BookingErrorCode;
using ProtoBookingState = Com.Zenretec.Platform.Protobuf.Dto.Input.BookingUpdateInDtoV1.Types.BookingState;

namespace SubPlugin.Http
{
    public class GrpcUtils
    {
        /// <summary>
        /// Fixed for the instance; every request sent from here carries metadata made from it.
        /// </summary>
        private readonly string _hwId;

        public GrpcUtils(string hwId)
        {
            _hwId = hwId;
        }

        public void SendAccepted(long id, Guid reserveId, IEnumerable<ITable> tables)
        {
            BookingUpdateInDtoV1 request = new BookingUpdateInDtoV1
            {
                Id = id,
                Guid = reserveId.ToString()
            };

            // Only this update carries the chosen tables; SendWindowDeclined sends just the Id and
            // the state.
            request.Tables.Add(TableService.ToDto(tables));
            request.State = ProtoBookingState.Accepted;
            LogUtils.LogInfo($"Set accepted status for booking id: {id}");
            GrpcUtil.GetGrpcClient((Channel c) => new BookingServiceClient(c))
                .UpdateBookingV1(request, MetaDataUtil.GetHwIdMetadata(_hwId));
        }

        public void SendWindowDeclined(long id)
        {
            BookingUpdateInDtoV1 request = new BookingUpdateInDtoV1
            {
                Id = id,
                State = ProtoBookingState.Declined
            };
            LogUtils.LogInfo($"Set declined status for booking id: {id}");
            GrpcUtil.GetGrpcClient((Channel c) => new BookingServiceClient(c))
                .UpdateBookingV1(request, MetaDataUtil.GetHwIdMetadata(_hwId));
        }

        public void ChangeReserveStatus(CoreReserveChangeStatusRequestDto data)
        {
            BookingServiceClient client = 
                GrpcUtil.GetGrpcClient((Channel c) => new BookingServiceClient(c));
            
            // Unlike SendAccepted, no tables are sent; state and error code go through the Map
            // overloads, so an unmapped state is sent as Wait.
            BookingUpdateInDtoV1 request = new BookingUpdateInDtoV1
            {
                Id = data.Id,
                Guid = data.Guid?.ToString(),
                ExternalId = string.Empty,
                ErrorCode = Map(data.ErrorCode),
                State = Map(data.State)
            };
            LogUtils.LogInfo($"Change booking status. ID: {data.Id}, GUID: {data.Guid}, State: {data.State}, ErrorCode: {data.ErrorCode}");
            client.UpdateBookingV1(request,
                MetaDataUtil.GetHwIdMetadata(_hwId));
        }

        /// <summary>
        /// Any error code not listed becomes Unknown, so this conversion never throws.
        /// </summary>
        private static BookingErrorCode Map(ErrorCode errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.Internal:
                    return BookingErrorCode.Internal;
                case ErrorCode.TableBusy:
                    return BookingErrorCode.TableBusy;
                case ErrorCode.TableNotFound:
                    return BookingErrorCode.TableNotFound;
                case ErrorCode.BookingNotFound:
                    return BookingErrorCode.BookingNotFound;
                default:
                    return BookingErrorCode.Unknown;
            }
        }

        /// <summary>
        /// Any state other than Accepted, Declined or Error is sent as Wait.
        /// </summary>
        private static ProtoBookingState Map(BookingState state)
        {
            switch (state)
            {
                case BookingState.Accepted:
                    return ProtoBookingState.Accepted;
                case BookingState.Declined:
                    return ProtoBookingState.Declined;
                case BookingState.Error:
                    return ProtoBookingState.Error;
                default:
                    return ProtoBookingState.Wait;
            }
        }
    }
}
