// Stand-in for the Connect REST API server, which can't be had here. Starts the replacement on 127.0.0.1.
// Usage: mono ConnectServer.exe <port> [--user NAME] [--password PWD] [--client-id ID] [--client-secret SECRET]
//        [--rate REQUESTS --window SECONDS] [--files DIR] [--flag KEY=VALUE]...
using System;
using System.Threading;

namespace ConnectServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: ConnectServer.exe <port> [--user NAME] [--password PWD] [--client-id ID] [--client-secret SECRET] [--rate N --window SEC] [--files DIR] [--flag KEY=VALUE]");
				return 2;
			}
			string user = "user", password = "password";
			ConnectStore store = new ConnectStore();
			ConnectServer server = new ConnectServer(port, store);
			for (int i = 1; i + 1 < args.Length; i += 2)
			{
				string value = args[i + 1];
				switch (args[i])
				{
					case "--user": user = value; break;
					case "--password": password = value; break;
					case "--client-id": store.ClientId = value; break;
					case "--client-secret": store.ClientSecret = value; break;
					case "--rate": server.RateLimit = int.Parse(value); break;
					case "--window": server.RateWindowSeconds = int.Parse(value); break;
					case "--files": server.FilesDirectory = value; break;
					case "--flag":
						int eq = value.IndexOf('=');
						store.Flags[value.Substring(0, eq)] = value.Substring(eq + 1);
						break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
			}
			store.Seed(user, password);
			server.Start();
			Console.WriteLine("Connect stand-in listening on " + server.BaseUrl + " (user " + user + ", client " + store.ClientId + ")");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
