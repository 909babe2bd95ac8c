using System;
using System.Threading;
using Grpc.Core;
using SubPlugin.Utils;
using static Com.Zenretec.Platform.Protobuf.Service.BookingService;

namespace SubPlugin.Services
{
    /// <summary>
    /// Sends one kind of POS data to the platform at once and then at a fixed interval, while its
    /// run flag is set; a failed send is logged and retried on the next round.
    /// </summary>
    public abstract class CoreSyncService
    {
        private const int SyncIntervalSeconds = 60;
        private readonly string _hwId;
        private readonly string _name;

        protected CoreSyncService(string hwId, string name)
        {
            _hwId = hwId;
            _name = name;
        }

        protected abstract bool IsRunning { get; }

        /// <summary>
        /// Builds the data of one round and sends it; returns the data for the log.
        /// </summary>
        protected abstract object Send(BookingServiceClient client, Metadata metadata);

        /// <summary>
        /// The flag is checked every second, so the loop ends soon after it is cleared.
        /// </summary>
        public void Run()
        {
            LogUtils.LogInfo($"{_name} has been started");
            var nextRound = DateTime.MinValue;
            while (IsRunning)
            {
                if (DateTime.Now >= nextRound)
                {
                    nextRound = DateTime.Now.AddSeconds(SyncIntervalSeconds);
                    try
                    {
                        var client = GrpcUtil.GetGrpcClient(c => new BookingServiceClient(c));
                        var data = Send(client, MetaDataUtil.GetHwIdMetadata(_hwId));
                        LogUtils.LogDebug($"{_name} round has been sent");
                        if (LogUtils.IsActive(LogLevel.All))
                        {
                            LogUtils.LogAll($"{_name} data: {JsonUtils.SerializeObject(data)}");
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtils.LogError($"{_name} round failed, retry in {SyncIntervalSeconds} sec. " +
                                          $"t: {e.GetType()}, m: {e.Message}");
                    }
                }

                Thread.Sleep(1000);
            }

            LogUtils.LogInfo($"{_name} has been stopped");
        }
    }
}
