/*
 * Keeps one shared gRPC channel to the core address and hands it to caller-supplied client
 * factories. GetGrpcClient asks GetOrCreateGrpcChannel for the channel under a lock. That method
 * builds a new channel when none exists or it was shut down, and otherwise tracks how long it has
 * stayed out of the Ready and Idle states. A channel stuck in another state for five minutes is
 * shut down and replaced, and ShutdownChannel can also be called directly to close it.
 */
using System;
using System.Collections.Generic;
using Grpc.Core;

namespace SubPlugin.Utils
{
    public static class GrpcUtil
    {
        private const int ChannelResetTimeoutMinutes = 5;
        /// <summary>
        /// Guards _channel and _firstFailureTime inside GetOrCreateGrpcChannel.
        /// </summary>
        private static readonly object SyncLock = new object();
        private static Channel _channel;
        /// <summary>
        /// Local time when a state other than Ready or Idle was first seen; null while the channel
        /// is healthy or freshly created.
        /// </summary>
        private static DateTime? _firstFailureTime;

        private static readonly List<ChannelOption> Opts = new List<ChannelOption>
        {
            // send keepalive ping every X milliseconds, and wait 10 seconds for ping ack before considering the connection dead
            new ChannelOption("grpc.keepalive_time_ms", 30000),
            new ChannelOption("grpc.keepalive_timeout_ms", 10000),
            new ChannelOption("grpc.keepalive_permit_without_calls", 1)
        };

        /// Обёртка под gRPC-клиент
        /// <param name="clientFunction">Действие, выполняемое с полученным gRPC-клиентом </param>
        public static T GetGrpcClient<T>(Func<Channel, T> clientFunction)
            where T : ClientBase
        {
            var channel = GetOrCreateGrpcChannel();

            return clientFunction(channel);
        }

        /// Закрывает gRPC-канал
        public static void ShutdownChannel()
        {
            try
            {
                LogUtils.LogInfo("Shutdown gRPC channel");
                // Waits at most 30 seconds for shutdown and moves on if it has not finished;
                // exceptions are logged rather than thrown.
                _channel?.ShutdownAsync().Wait(TimeSpan.FromSeconds(30));
                _firstFailureTime = null;
            }
            catch (Exception e)
            {
                LogUtils.LogError($"Error during shutting down channel: {e.Message}, stacktrace: {e.StackTrace}");
            }
        }

        private static Channel GetOrCreateGrpcChannel()
        {
            lock (SyncLock)
            {
                if (_channel == null || _channel.State == ChannelState.Shutdown)
                {
                    _channel = CreateChannel();
                    return _channel;
                }

                switch (_channel.State)
                {
                    case ChannelState.Ready:
                    case ChannelState.Idle:
                        _firstFailureTime = null;
                        return _channel;
                    default:
                        // Example: a failing state seen at minute 0 starts the clock, a call at
                        // minute 3 returns the same channel, and a call at minute 5 replaces it.
                        if (_firstFailureTime.HasValue)
                        {
                            // если канал в нерабочем состоянии > 5 минут, то убиваем
                            // The first failing call only starts the clock; replacement happens on
                            // a later call at least five minutes after it, never on a timer.
                            if (DateTime.Now >= _firstFailureTime.Value.AddMinutes(ChannelResetTimeoutMinutes))
                            {
                                ShutdownChannel();
                                _channel = CreateChannel();
                            }

                            return _channel;
                        }

                        // The channel in its failing state is still returned to the caller.
                        _firstFailureTime = DateTime.Now;
                        break;
                }
            }

            return _channel;
        }

        private static Channel CreateChannel()
        {
            LogUtils.LogInfo("Obtain new gRPC channel. URI: " + SubPlugin.CoreAddress +
                             (SubPlugin.IsSslActive ? " with ssl" : " without ssl"));
            // Resets the clock so the new channel is judged from its own first failure.
            _firstFailureTime = null;

            return new Channel(SubPlugin.CoreAddress,
                SubPlugin.IsSslActive ? new SslCredentials() : ChannelCredentials.Insecure, Opts);
        }
    }
}
