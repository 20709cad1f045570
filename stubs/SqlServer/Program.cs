// A stand-in for SQL Server, because SQL Server can't be had here: the console that starts the listener.
// Usage: mono SqlServerStandIn.exe <port> [dataFolder] [saPassword] [--log]
using System;
using System.Linq;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            var pos = args.Where(a => !a.StartsWith("--")).ToArray();
            if (pos.Length < 1 || !int.TryParse(pos[0], out int port))
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe <port> [dataFolder] [saPassword] [--log]");
                return 2;
            }
            var server = new SqlServer(port, pos.Length > 1 ? pos[1] : "sqlserver-data", pos.Length > 2 ? pos[2] : "StandIn!2022")
            { Log = args.Contains("--log") };
            server.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{server.Port}, data in {server.Catalog.Folder}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
