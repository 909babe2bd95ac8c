// Stand-in for the booking platform: the three gRPC services the plug-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Com.Zenretec.Platform.Protobuf.Service;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using RequestCase = Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaFileUploadRequestInDtoV1.RequestOneofCase;

namespace Platform
{
    internal class ManagementService(PlatformServer platform) : PluginManagementService.PluginManagementServiceBase
    {
        public override Task<RemoteLoggingSettingsOutDtoV1> GetRemoteLoggingSettingsV1(Empty request,
            ServerCallContext context)
        {
            platform.Print(context, request);
            return Task.FromResult(new RemoteLoggingSettingsOutDtoV1 { Ip = "127.0.0.1", Port = platform.UdpPort });
        }

        public override Task<BoolValue> CheckRegistrationV1(PluginInfoInDtoV1 request, ServerCallContext context)
        {
            var hwid = platform.Print(context, request);
            return Task.FromResult(new BoolValue { Value = platform.RegisteredHwids.ContainsKey(hwid) });
        }

        public override Task<BoolValue> RegisterByPinV1(StringValue request, ServerCallContext context)
        {
            var hwid = platform.Print(context, request);
            var accepted = request.Value == platform.Pin;
            if (accepted)
            {
                platform.RegisteredHwids[hwid] = true;
            }

            return Task.FromResult(new BoolValue { Value = accepted });
        }

        public override Task SubscribeActionsV1(Empty request, IServerStreamWriter<PlatformActionOutDtoV1> responseStream,
            ServerCallContext context) => platform.Subscribe(platform.Print(context, request), responseStream, context);

        public override Task<Empty> SendEventV1(PluginEventInDtoV1 request, ServerCallContext context) =>
            platform.Keep(platform.Events, request, context);
    }

    internal class BookingServiceImpl(PlatformServer platform) : BookingService.BookingServiceBase
    {
        public override Task<Empty> UpdateBookingV1(BookingUpdateInDtoV1 request, ServerCallContext context) =>
            platform.Keep(platform.BookingUpdates, request, context);

        public override Task<Empty> SyncV1(PluginSyncInDtoV1 request, ServerCallContext context) =>
            platform.Keep(platform.Syncs, request, context);

        public override Task<Empty> SyncItemsV1(PluginSyncItemsInDtoV1 request, ServerCallContext context) =>
            platform.Keep(platform.ItemSyncs, request, context);
    }

    internal class SectionServiceImpl(PlatformServer platform) : SectionService.SectionServiceBase
    {
        public override async Task<Empty> UpdateSectionsV2(IAsyncStreamReader<SectionInDtoV2> requestStream,
            ServerCallContext context)
        {
            var sections = new List<SectionInDtoV2>();
            while (await requestStream.MoveNext())
            {
                platform.Print(context, requestStream.Current);
                sections.Add(requestStream.Current);
            }

            platform.Sections = sections;
            return new Empty();
        }

        public override async Task<Empty> UploadSchemaFileV1(IAsyncStreamReader<SchemaFileUploadRequestInDtoV1> requestStream,
            ServerCallContext context)
        {
            if (!await requestStream.MoveNext() || requestStream.Current.RequestCase != RequestCase.Info)
            {
                throw Invalid("the first message must be the file info");
            }

            platform.Print(context, requestStream.Current);
            var info = requestStream.Current.Info;
            if (platform.Images.ContainsKey(info.Checksum))
            {
                // Answered at once and unread: a chunk the plug-in writes after this answer fails
                // with RpcException(StatusCode.OK), which it logs as skipped.
                context.Status = new Status(StatusCode.OK, "already uploaded");
                return new Empty();
            }

            var content = new MemoryStream();
            while (await requestStream.MoveNext())
            {
                platform.Print(context, requestStream.Current);
                if (requestStream.Current.RequestCase != RequestCase.Chunk)
                {
                    throw Invalid("a later message must be a chunk");
                }

                requestStream.Current.Chunk.WriteTo(content);
            }

            var bytes = content.ToArray();
            using (var md5 = MD5.Create())
            {
                var checksum = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
                if (bytes.Length != info.ContentLength || checksum != info.Checksum)
                {
                    throw Invalid($"received {bytes.Length} bytes with MD5 {checksum}, " +
                                  $"the info says {info.ContentLength} bytes with MD5 {info.Checksum}");
                }
            }

            platform.Images[info.Checksum] = bytes;
            return new Empty();
        }

        private static RpcException Invalid(string detail) => new(new Status(StatusCode.InvalidArgument, detail));
    }
}
