/*
 * Checks the operating system's network availability every ten seconds while SubPlugin.CanRun is
 * true and logs each change between available and unavailable. IsNetworkAvailable can also be
 * called for a single check.
 */
using System.Net.NetworkInformation;
using System.Threading;
using SubPlugin.Utils;

namespace SubPlugin.Services
{
    public class NetworkCheckService
    {
        private const int CheckIntervalMs = 10000;

        public bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Keeps checking while the plug-in runs and logs when the network goes and comes back.
        /// </summary>
        public void Run()
        {
            // Starting at true means a network that is down at startup is logged on the first
            // check, while one that is up is not logged.
            var wasAvailable = true;
            while (SubPlugin.CanRun)
            {
                var available = IsNetworkAvailable();
                if (available != wasAvailable)
                {
                    if (available)
                    {
                        LogUtils.LogInfo("Network is available again");
                    }
                    else
                    {
                        LogUtils.LogWarn("Network is not available");
                    }

                    // Only a change is logged, so a network that stays down produces one warning,
                    // not one every ten seconds.
                    wasAvailable = available;
                }

                Thread.Sleep(CheckIntervalMs);
            }
        }
    }
}
