/*
 * Queues platform events in a blocking collection and sends them one at a time, in the order
 * added. Sending runs on a single pool task while SubPlugin.CanRun is true. The current event
 * stays in pending until its send succeeds, so a failed event is retried after a five-second pause
 * before any later event is taken.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.PluginManagementService;

namespace SubPlugin.Services
{
    /// <summary>
    /// Sends the queued events to the platform in order; an event whose send failed is kept and
    /// tried again after a pause.
    /// </summary>
    public static class EventSenderService
    {
        private const int RetryPauseMs = 5000;
        private static readonly BlockingCollection<PluginEventInDtoV1> Queue = new BlockingCollection<PluginEventInDtoV1>();

        public static void Send(PluginEventInDtoV1 pluginEvent)
        {
            Queue.Add(pluginEvent);
        }

        public static void Run()
        {
            Task.Run(() =>
            {
                PluginEventInDtoV1 pending = null;
                while (SubPlugin.CanRun)
                {
                    try
                    {
                        // With nothing pending, the take waits up to one second for an event; on a
                        // timeout the loop goes round again, so CanRun is rechecked about every
                        // second.
                        if (pending == null && !Queue.TryTake(out pending, 1000))
                        {
                            continue;
                        }

                        GrpcUtil.GetGrpcClient(c => new PluginManagementServiceClient(c))
                            .SendEventV1(pending, MetaDataUtil.GetHwIdMetadata(SubPlugin.HwId));
                        LogUtils.LogDebug($"Event {pending.EventCase} has been sent");
                        // Cleared only after a successful send; if SendEventV1 throws, pending
                        // still holds the event for the retry.
                        pending = null;
                    }
                    catch (Exception e)
                    {
                        LogUtils.LogError($"Event send failed, retry in {RetryPauseMs} ms. t: {e.GetType()}, m: {e.Message}");
                        Thread.Sleep(RetryPauseMs);
                    }
                }
            });
        }
    }
}
