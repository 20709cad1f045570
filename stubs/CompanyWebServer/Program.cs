// Replacement for the company-information web service that 024 LinkToCW calls, because the real one can't be reached here.
// Usage: CompanyWebServer.exe [prefix=http://127.0.0.1:18024/] [login=demo] [password=demo] [company folder=companies/ beside it]
using System;
using System.Threading;

namespace CompanyWebServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:18024/";
            var login = args.Length > 1 ? args[1] : "demo";
            var password = args.Length > 2 ? args[2] : "demo";
            var server = new CompanyWebService(prefix, login, password, args.Length > 3 ? args[3] : null);
            server.Start();
            Console.WriteLine("CompanyWebServer listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
