// Stand-in for the Obdalin General Service, the SOAP service (contract IGeneralServiceWS, namespace
// http://Obdalin.ServiceModel.GeneralService) that part 029's ProcessWorker and DALEngine call; the service can't be had
// here. A WCF ServiceHost on 127.0.0.1 (BasicHttpBinding, HTTP Basic credentials checked against the one login given)
// at http://127.0.0.1:<port>/ObdalinGeneralServiceWS/Service/ObdalinGeneralServiceWS: files in a directory, and the
// processes the DAL writes in the global database worked through step by step (see Service.cs).
// Usage: GeneralService.exe <port> <directory> --user login:password [--global "<global database connection>"] [--step ms]
using System;
using System.Threading;

namespace GeneralService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
                return Usage();
            string login = null, password = null, global = null;
            int step = 1000;
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--user":
                        string[] v = args[i + 1].Split(new[] { ':' }, 2);
                        if (v.Length < 2) return Usage();
                        login = v[0]; password = v[1];
                        break;
                    case "--global": global = args[i + 1]; break;
                    case "--step": step = int.Parse(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
                }
            }
            if (login == null) return Usage();
            var server = new Server(port, args[1], login, password, global, step);
            server.Start();
            Console.WriteLine("GeneralService listening on " + server.Url + " (directory " + server.Service.GetGSDirectory() + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static int Usage()
        {
            Console.Error.WriteLine("usage: GeneralService.exe <port> <directory> --user login:password [--global \"<global database connection>\"] [--step ms]");
            return 2;
        }
    }
}
