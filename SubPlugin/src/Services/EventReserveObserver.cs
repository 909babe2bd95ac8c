/*
 * Receives reserve change notifications and stores each reserve in EventReducerService, where a
 * later change to the same reserve replaces an earlier one. A notification error is only logged,
 * and completion does nothing.
 */
using System;
using Resto.Front.Api.Data.Brd;
using SubPlugin.Utils;

namespace SubPlugin.Services
{
    /// <summary>
    /// Hands each changed reserve to EventReducerService.
    /// </summary>
    public class EventReserveObserver : IObserver<IReserve>
    {
        public void OnNext(IReserve value)
        {
            EventReducerService.Add(value);
        }

        public void OnError(Exception error)
        {
            LogUtils.LogError("Reserve notifications failed: " + error.Message);
        }

        public void OnCompleted()
        {
        }
    }
}
