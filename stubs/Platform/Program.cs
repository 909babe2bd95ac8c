// Stand-in for the booking platform: starts PlatformServer and pushes each line typed on standard
// input (a PlatformActionOutDtoV1 in protobuf JSON) to every connected plug-in.
using System;
using System.Threading;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using Google.Protobuf;

namespace Platform
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 50051;
            var pin = "0000";
            for (var i = 0; i < args.Length; i += 2)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (value == null ? null : args[i])
                {
                    case "--port" when int.TryParse(value, out port):
                        break;
                    case "--pin":
                        pin = value;
                        break;
                    default:
                        Console.Error.WriteLine("Usage: Platform.exe [--port 50051] [--pin 0000]");
                        return 1;
                }
            }

            var server = new PlatformServer(port, pin);
            server.Start();
            Console.WriteLine($"gRPC on 127.0.0.1:{server.Port}, UDP logs on 127.0.0.1:{server.UdpPort}, PIN {pin}");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                try
                {
                    var action = JsonParser.Default.Parse<PlatformActionOutDtoV1>(line);
                    var count = server.Push(action);
                    Console.WriteLine($"Pushed to {count} plug-in(s): {JsonFormatter.Default.Format(action)}");
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Skipped, not a PlatformActionOutDtoV1: {e.Message}");
                }
            }

            // Standard input is closed (e.g. started in the background): keep serving until killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
