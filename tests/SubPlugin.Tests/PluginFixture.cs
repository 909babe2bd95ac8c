using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Platform;
using Resto.Front.Api;
using Resto.Front.Api.InMemory;
using SubPlugin.Config;
using SubPlugin.Utils;
using Xunit;

namespace SubPlugin.Tests
{
    /// <summary>
    /// One plug-in for the whole run, as the host starts it: the in-memory POS of the host example's
    /// data file (with a schema image larger than one upload chunk), the platform stand-in, the
    /// config files beside SubPlugin.dll, and Run until "READY TO WORK!".
    /// </summary>
    public sealed class PluginFixture
    {
        public const string RegistrationPin = "4321";
        public const string UserPin = "1111";
        public static readonly Guid OpenReserveId = new Guid("60000000-0000-0000-0000-000000000001");
        public static readonly Guid ClosedReserveId = new Guid("60000000-0000-0000-0000-000000000002");
        public static readonly Guid OrderId = new Guid("50000000-0000-0000-0000-000000000001");
        public static readonly Guid OuterOrderId = new Guid("50000000-0000-0000-0000-000000000003");
        private const string Guests = "40000000-0000-0000-0000-000000000001', '40000000-0000-0000-0000-000000000002";

        public PluginFixture()
        {
            var directory = Path.GetDirectoryName(typeof(SubPlugin).Assembly.Location);
            var data = JObject.Parse(File.ReadAllText(Path.Combine(directory, "pos.json")));
            Image = Enumerable.Range(0, 10000).Select(i => (byte) (i * 7)).ToArray();
            data["Sections"][0]["Schema"]["ImageElements"][0]["Image"] = Convert.ToBase64String(Image);
            // Two closed orders of the same two guests, the second inside the first's span.
            ((JArray) data["Orders"]).Merge(JArray.Parse(@"[
                {'Id': '" + OuterOrderId + @"', 'Status': 'Closed', 'OpenTime': '2025-05-01T12:00:00',
                 'CloseTime': '2025-05-01T15:00:00', 'CustomerIds': ['" + Guests + @"'],
                 'Items': [{'Id': '70000000-0000-0000-0000-000000000005', 'Price': 100, 'ResultSum': 100, 'Amount': 1}]},
                {'Id': '50000000-0000-0000-0000-000000000004', 'Status': 'Closed', 'OpenTime': '2025-05-01T13:00:00',
                 'CloseTime': '2025-05-01T14:00:00', 'CustomerIds': ['" + Guests + @"'],
                 'Items': [{'Id': '70000000-0000-0000-0000-000000000006', 'Price': 30, 'ResultSum': 30, 'Amount': 1}]}]"));
            File.WriteAllText(Path.Combine(directory, "pos.test.json"), data.ToString());
            Pos = InMemoryPos.Load(Path.Combine(directory, "pos.test.json"));
            PluginContext.Initialize(Pos, Pos, new ConsoleLog());

            Platform = new PlatformServer(0, RegistrationPin, print: _ => { });
            Platform.Start();
            File.WriteAllText(Path.Combine(directory, "subPluginConfig.json"), JsonConvert.SerializeObject(
                new SubPluginConfiguration
                {
                    Host = "127.0.0.1", Port = Platform.Port, TlsEnabled = false,
                    LogLevel = LogLevel.Info, RemoteLogLevel = LogLevel.Info
                }));
            File.WriteAllText(Path.Combine(directory, "authConfig.json"), "{\"PluginUserPin\":\"" + UserPin + "\"}");
            RegUtils.CreateAndWritePin(UserPin);
            HwId = RegUtils.ReadHwId() ?? RegUtils.CreateAndWriteHwId();
            Platform.RegisteredHwids[HwId] = true;

            Plugin = new SubPlugin();
            Task.Run(() => Plugin.Run());
            WaitFor(() => Platform.UdpLines.Any(l => l.Contains("READY TO WORK!")), 60);
            WaitFor(() => Platform.Syncs.Any() && Platform.ItemSyncs.Any() && Platform.Images.Any());
            StartupPlatform = Platform;
        }

        public InMemoryPos Pos { get; }
        public PlatformServer Platform { get; private set; }
        /// <summary>
        /// The platform that saw the start; it keeps what it got after a restart replaces it.
        /// </summary>
        public PlatformServer StartupPlatform { get; }
        public SubPlugin Plugin { get; }
        public string HwId { get; }
        public byte[] Image { get; }

        /// <summary>
        /// Stops the platform, runs the action while it is down, and starts it again on the same ports
        /// after the pause, as a platform outage looks to the plug-in.
        /// </summary>
        public void RestartPlatform(TimeSpan pause, System.Action whileDown)
        {
            var old = Platform;
            old.Stop();
            whileDown();
            Thread.Sleep(pause);
            Platform = new PlatformServer(old.Port, RegistrationPin, old.UdpPort, _ => { });
            Platform.RegisteredHwids[HwId] = true;
            Platform.Start();
        }

        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }

            Assert.True(condition(), "the condition was not met in time");
        }
    }

    [CollectionDefinition("plugin")]
    public class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }

    /// <summary>
    /// Answers input dialogs from a list and keeps the popups shown.
    /// </summary>
    public sealed class ScriptedViewManager : IViewManager
    {
        private readonly Queue<string> _inputs;

        public ScriptedViewManager(params string[] inputs)
        {
            _inputs = new Queue<string>(inputs);
        }

        public List<string> Messages { get; } = new List<string>();

        public string ShowInputDialog(string title)
        {
            return _inputs.Dequeue();
        }

        public void ShowOkPopup(string title, string message)
        {
            Messages.Add(message);
        }
    }
}
