/*
 * Receives order change notifications and stores each order in EventReducerService, where a later
 * change to the same order replaces an earlier one. A notification error is only logged, and
 * completion does nothing.
 */
using System;
using Resto.Front.Api.Data.Orders;
using SubPlugin.Utils;

namespace SubPlugin.Services
{
    /// <summary>
    /// Hands each changed order to EventReducerService.
    /// </summary>
    public class EventOrderObserver : IObserver<IOrder>
    {
        public void OnNext(IOrder value)
        {
            EventReducerService.Add(value);
        }

        public void OnError(Exception error)
        {
            LogUtils.LogError("Order notifications failed: " + error.Message);
        }

        public void OnCompleted()
        {
        }
    }
}
