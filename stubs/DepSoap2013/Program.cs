// Stand-in for the DEP SOAP service of 2013 (BasicHttpBinding over HTTPS, tempuri.org contract IDepService) that
// part 003's Dep class calls; the service can't be had here. It serves the operations Dep calls, on 127.0.0.1, over
// TLS with a self-signed certificate made with openssl at start.
// Usage: DepSoap2013.exe <port> [--admin login:password] [--user login:password:licenceKey]... [--customer token]... [--block bytes]
using System;
using System.Threading;

namespace DepSoap2013
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: DepSoap2013.exe <port> [--admin login:password] [--user login:password:licenceKey]... [--customer token]... [--block bytes]");
                return 2;
            }
            var server = new Server(port);
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                string[] v = args[i + 1].Split(':');
                switch (args[i])
                {
                    case "--admin": server.Service.AddUser(v[0], v[1], null, true); break;
                    case "--user": server.Service.AddUser(v[0], v[1], v.Length > 2 ? v[2] : null, false); break;
                    case "--customer": server.Service.AddCustomer(args[i + 1]); break;
                    case "--block": server.Service.MaxBlockSize = int.Parse(v[0]); break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
                }
            }
            server.Start();
            Console.WriteLine("DepSoap2013 listening on " + server.Url + " (certificate " + server.Certificate.Thumbprint + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
