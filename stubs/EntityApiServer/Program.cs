// Stand-in for the entity REST API server, which can't be had here. Start:
//   mono EntityApiServer.exe <port> <email> <exchange code> [token lifetime in seconds]
// then give the 027 client the base URL http://127.0.0.1:<port>/
using System;
using System.Threading;

namespace EntityApiServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: EntityApiServer <port> <email> <exchange code> [token lifetime seconds]");
                return 2;
            }
            var lifetime = TimeSpan.FromSeconds(args.Length > 3 ? int.Parse(args[3]) : 3600);
            var server = new EntityServer(int.Parse(args[0]), args[1], args[2], lifetime);
            server.Start();
            Console.WriteLine("EntityApiServer listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
