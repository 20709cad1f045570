// Stand-in for the EU VIES REST service: command line to run ViesServer on its own.
// ViesStandIn.exe [--port 8731] [--valid BE0123456749]... [--busy BE0123456749=2]...
using System;
using System.Threading;

namespace ViesStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = 8731;
            for (int i = 0; i + 1 < args.Length; i += 2)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            var server = new ViesServer(port);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--valid") server.AddValid(args[i + 1]);
                else if (args[i] == "--busy")
                {
                    string[] kv = args[i + 1].Split('=');
                    server.SetBusy(kv[0], kv.Length > 1 ? int.Parse(kv[1]) : 1);
                }
            }
            server.Start();
            Console.WriteLine("VIES stand-in on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
