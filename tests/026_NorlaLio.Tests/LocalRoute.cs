using System;
using System.Net;
using System.Net.Sockets;

namespace NorlaLio.Tests
{
    /// <summary>
    /// The framework's web-request module setting (WebRequest.RegisterPrefix, the same as a
    /// system.net/webRequestModules entry in the config file): requests the code sends to a
    /// service's public address go to the stand-in on 127.0.0.1 instead.
    /// </summary>
    public class LocalRoute : IWebRequestCreate
    {
        readonly string from, to;

        LocalRoute(string from, string to)
        {
            this.from = from;
            this.to = to;
        }

        public static void Register(string from, string to)
        {
            WebRequest.RegisterPrefix(from, new LocalRoute(from, to));
        }

        public WebRequest Create(Uri uri)
        {
            return WebRequest.CreateDefault(new Uri(to + uri.PathAndQuery.Substring(new Uri(from).AbsolutePath.Length)));
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
