// Stand-in for the booking platform: serves the plug-in's gRPC services on 127.0.0.1, keeps what
// the plug-in sends, pushes actions to it and receives its UDP log datagrams.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Com.Zenretec.Platform.Protobuf.Service;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;

namespace Platform
{
    public class PlatformServer
    {
        private readonly Server _server;
        private readonly UdpClient _udp;
        private readonly Action<string> _print;
        private readonly CancellationTokenSource _stopping = new();
        private readonly ConcurrentDictionary<Subscriber, string> _subscribers = new();

        public PlatformServer(int port, string pin, int udpPort = 0, Action<string> print = null)
        {
            Pin = pin;
            _print = print ?? Console.WriteLine;
            _server = new Server
            {
                Services =
                {
                    PluginManagementService.BindService(new ManagementService(this)),
                    BookingService.BindService(new BookingServiceImpl(this)),
                    SectionService.BindService(new SectionServiceImpl(this))
                },
                Ports = { new ServerPort("127.0.0.1", port, ServerCredentials.Insecure) }
            };
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            UdpPort = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
        }

        public string Pin { get; }
        public int Port { get; private set; }
        public int UdpPort { get; }
        public int SubscriberCount => _subscribers.Count;

        public ConcurrentDictionary<string, bool> RegisteredHwids { get; } = new();
        public ConcurrentQueue<BookingUpdateInDtoV1> BookingUpdates { get; } = new();
        public ConcurrentQueue<PluginSyncInDtoV1> Syncs { get; } = new();
        public ConcurrentQueue<PluginSyncItemsInDtoV1> ItemSyncs { get; } = new();
        public ConcurrentQueue<PluginEventInDtoV1> Events { get; } = new();
        /// The sections of the last UpdateSectionsV2 call; each call replaces the whole list.
        public IReadOnlyList<SectionInDtoV2> Sections { get; internal set; } = new SectionInDtoV2[0];
        /// Uploaded schema images by their MD5 checksum.
        public ConcurrentDictionary<string, byte[]> Images { get; } = new();
        public ConcurrentQueue<string> UdpLines { get; } = new();

        public void Start()
        {
            _server.Start();
            Port = _server.Ports.Single().BoundPort;
            new Thread(ReceiveLogs) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _stopping.Cancel();
            _server.ShutdownAsync().Wait();
            _udp.Close();
        }

        /// Writes the action to the stream of every connected plug-in; answers how many there are.
        public int Push(PlatformActionOutDtoV1 action)
        {
            foreach (var subscriber in _subscribers.Keys)
            {
                subscriber.Actions.Enqueue(action);
                subscriber.Signal.Release();
            }

            return _subscribers.Count;
        }

        /// Prints the call as one line: the method, the caller's hwid and the request as JSON.
        internal string Print(ServerCallContext context, IMessage request)
        {
            var method = context.Method.Substring(context.Method.LastIndexOf('/') + 1);
            var hwid = context.RequestHeaders.FirstOrDefault(e => e.Key == "hwid")?.Value ?? "";
            _print($"{method} hwid={hwid} {JsonFormatter.Default.Format(request)}");
            return hwid;
        }

        internal Task<Empty> Keep<T>(ConcurrentQueue<T> kept, T request, ServerCallContext context)
            where T : IMessage
        {
            Print(context, request);
            kept.Enqueue(request);
            return Task.FromResult(new Empty());
        }

        internal async Task Subscribe(string hwid, IServerStreamWriter<PlatformActionOutDtoV1> stream,
            ServerCallContext context)
        {
            var subscriber = new Subscriber();
            _subscribers[subscriber] = hwid;
            try
            {
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(
                    context.CancellationToken, _stopping.Token))
                {
                    while (true)
                    {
                        await subscriber.Signal.WaitAsync(cts.Token);
                        subscriber.Actions.TryDequeue(out var action);
                        await stream.WriteAsync(action);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // The plug-in cancelled the call or the server is stopping: the stream ends.
            }
            finally
            {
                _subscribers.TryRemove(subscriber, out _);
            }
        }

        private void ReceiveLogs()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var text = Encoding.UTF8.GetString(_udp.Receive(ref from));
                    UdpLines.Enqueue(text);
                    _print("UDP " + text.TrimEnd());
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // The listener was closed by Stop.
            }
        }

        private class Subscriber
        {
            public readonly ConcurrentQueue<PlatformActionOutDtoV1> Actions = new();
            public readonly SemaphoreSlim Signal = new(0);
        }
    }
}
