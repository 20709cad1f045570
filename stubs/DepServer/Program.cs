// Stand-in for the DEP document-exchange REST API and its web socket, which can't be had here.
// Usage: DepServer.exe <port> [--user name:password]... [--client client_id]... [--seed data.json] [--token-life seconds]
using System;
using System.Threading;

namespace DepServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: DepServer.exe <port> [--user name:password]... [--client client_id]... [--seed data.json] [--token-life seconds]");
                return 2;
            }
            var server = new Server(port);
            for (int i = 1; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : "";
                switch (args[i])
                {
                    case "--user":
                        int sep = value.IndexOf(':');
                        if (sep < 1) { Console.Error.WriteLine("--user needs name:password"); return 2; }
                        server.AddUser(value.Substring(0, sep), value.Substring(sep + 1));
                        i++;
                        break;
                    case "--client": server.AddClient(value); i++; break;
                    case "--seed": server.Seed(System.IO.File.ReadAllText(value)); i++; break;
                    case "--token-life": server.TokenLife = int.Parse(value); i++; break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
                }
            }
            server.Start();
            Console.WriteLine("DepServer listening on " + server.Url + " (web socket " + server.SocketUrl + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
