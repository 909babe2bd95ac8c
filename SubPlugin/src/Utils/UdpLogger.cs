using System;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace SubPlugin.Utils
{
    /// <summary>
    /// Sends each log line as one UDP datagram to the log server that the platform names.
    /// </summary>
    public static class UdpLogger
    {
        public static string LogServerHost;
        public static int LogServerPort;
        private static readonly UdpClient Client = new UdpClient();

        /// <summary>
        /// Nothing is sent while no host is set, and a failed send never reaches the caller.
        /// </summary>
        public static void SendLog(string level, string message, string stackTrace, string code)
        {
            if (string.IsNullOrEmpty(LogServerHost))
            {
                return;
            }

            try
            {
                var payload = JsonConvert.SerializeObject(new
                {
                    hwId = SubPlugin.HwId,
                    time = DateTime.UtcNow.ToString("o"),
                    level,
                    code,
                    message,
                    stackTrace
                });
                var bytes = Encoding.UTF8.GetBytes(payload);
                lock (Client)
                {
                    Client.Send(bytes, bytes.Length, LogServerHost, LogServerPort);
                }
            }
            catch (Exception)
            {
                // Logging must never break the caller.
            }
        }
    }
}
