/*
 * Decouples receiving platform actions from handling them. Add pushes onto a process-wide bounded
 * collection, and a background task started by the constructor drains it, passing each action to
 * the given handler. Because the collection is static, every instance shares it, and each
 * constructed instance starts one more consumer.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using SubPlugin.Action.Handlers.Interfaces;
using SubPlugin.Utils;

namespace SubPlugin.Action.Handlers
{
    public class GenericActionQueue
    {
        /// <summary>
        /// Backed by a ConcurrentBag, so actions are taken in no guaranteed order; Add blocks once
        /// 1000 items are waiting.
        /// </summary>
        private static readonly BlockingCollection<PlatformActionOutDtoV1> ActionQueue =
            new BlockingCollection<PlatformActionOutDtoV1>(new ConcurrentBag<PlatformActionOutDtoV1>(),
                QueueCapacity);

        private const int QueueCapacity = 1000;

        public GenericActionQueue(IActionHandler handler)
        {
            Task.Run(() =>
            {
                LogUtils.LogInfo("Action queue has been started");
                // CanRun is checked again only when the consuming loop ends or throws; until then
                // GetConsumingEnumerable blocks waiting for items.
                while (SubPlugin.CanRun)
                {
                    try
                    {
                        foreach (var action in ActionQueue.GetConsumingEnumerable())
                        {
                            // A failing action is logged and skipped, so the rest of the queue
                            // keeps being handled.
                            try
                            {
                                LogUtils.LogDebug($"Take action {action.ActionCase} from queue");
                                handler.Handle(action);
                            }
                            catch (Exception e)
                            {
                                LogUtils.LogError(
                                    $"Action Error t: {e.GetType()}, m: {e.Message}, trace = {e.StackTrace}");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtils.LogError(
                            $"Action queue error t: {e.GetType()}, m: {e.Message}, e: {e.StackTrace}");
                        // Waits 1000 ms before restarting the consuming loop.
                        Thread.Sleep(QueueCapacity);
                    }
                }

                // After this, any later Add throws InvalidOperationException, which Add catches
                // and logs.
                ActionQueue.CompleteAdding();
                LogUtils.LogInfo("Action queue has been completed");
            });
        }

        public void Add(PlatformActionOutDtoV1 action)
        {
            try
            {
                LogUtils.LogDebug($"Add action {action.ActionCase} to queue");
                ActionQueue.Add(action);
            }
            catch (Exception e)
            {
                LogUtils.LogError(
                    $"{nameof(GenericActionQueue)} t: {e.GetType()}, m: {e.Message}, s: {e.StackTrace}");
            }
        }
    }
}
