/*
 * Keeps a server stream of platform actions open and adds each received action to a queue, which
 * dispatches it through a handler built for this hardware id. Each attempt creates a new gRPC
 * client and call, reads until the stream ends or throws, then waits five seconds and tries again.
 * Cancelling the token ends the loop during the call, the read or the pause.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using SubPlugin.Action.Handlers;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.PluginManagementService;

namespace SubPlugin.Action
{
    /// <summary>
    /// Reads the platform's action stream into the action queue, and connects again whenever the
    /// stream fails or ends, until the token is cancelled.
    /// </summary>
    public class ActionSubscriber
    {
        private const int ReconnectPauseMs = 5000;
        private readonly string _hwId;
        private readonly GenericActionQueue _queue;

        public ActionSubscriber(string hwId)
        {
            _hwId = hwId;
            _queue = new GenericActionQueue(new GenericActionHandler(hwId));
        }

        /// <summary>
        /// This is async void, as its caller does not wait for it; every failure is caught inside.
        /// </summary>
        public async void SubscribeAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    var client = GrpcUtil.GetGrpcClient(c => new PluginManagementServiceClient(c));
                    // The call carries the hwId metadata and the token, so cancelling the token
                    // also aborts a pending MoveNext with an exception.
                    using (var call = client.SubscribeActionsV1(new Empty(), MetaDataUtil.GetHwIdMetadata(_hwId),
                               cancellationToken: token))
                    {
                        LogUtils.LogInfo("Subscribed to platform actions");
                        while (await call.ResponseStream.MoveNext(token))
                        {
                            _queue.Add(call.ResponseStream.Current);
                        }
                    }

                    LogUtils.LogWarn("Platform action stream has ended");
                }
                catch (Exception e) when (!token.IsCancellationRequested)
                {
                    // This filtered catch takes only exceptions raised while the token is still
                    // live; these are logged, and the loop reconnects after the pause.
                    LogUtils.LogError($"Platform action stream failed t: {e.GetType()}, m: {e.Message}");
                }
                catch (Exception)
                {
                    // This exception arose after cancellation, so the loop ends without logging it
                    // as an error.
                    break;
                }

                try
                {
                    // A cancel during the pause throws TaskCanceledException, which stops the loop
                    // before another attempt starts.
                    await Task.Delay(ReconnectPauseMs, token);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }

            LogUtils.LogInfo("Platform action subscription has been stopped");
        }
    }
}
