// Stand-in for the WoW file service (BasicHttpBinding over HTTPS, tempuri.org contract IWowFileService) that part
// 003's FileService calls; the service can't be had here. It serves the operations FileService calls (Login,
// IsLoggedIn, LogOff, StartTransfert, SendData, FinishTransfert) on 127.0.0.1, over TLS with a self-signed certificate
// made with openssl at start, and writes each finished transfer to <storage>/<root>/<path>.
// Usage: WowFileService.exe <port> <storage directory> [--user login:password]...
using System;
using System.Threading;

namespace WowFileService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: WowFileService.exe <port> <storage directory> [--user login:password]...");
                return 2;
            }
            var server = new Server(port, args[1]);
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                if (args[i] != "--user") { Console.Error.WriteLine("unknown argument " + args[i]); return 2; }
                string[] v = args[i + 1].Split(new[] { ':' }, 2);
                server.AddUser(v[0], v[1]);
            }
            server.Start();
            Console.WriteLine("WowFileService listening on " + server.Url + " (certificate " + server.Certificate.Thumbprint + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
