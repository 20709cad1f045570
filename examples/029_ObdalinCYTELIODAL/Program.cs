/*
 * Prints the global database's server and name, creates it only when it is not set up and --setup
 * is among the arguments, then logs in, counts the countries and logs off; it returns 0 on
 * success, 1 for a missing database or a refused login, and 2 for any exception.
 */
using System;
using Obdalin.CYTELIO.DAL;

// Host side of the DAL: the global database named in App.config (set up with --setup), a login and a query.
// Usage: mono 029_ObdalinCYTELIODAL.Example.exe [login] [password] [--setup]
class Program
{
    static int Main(string[] args)
    {
        // --setup is found at any position, so a lone --setup argument also becomes the login.
        string login = args.Length > 0 ? args[0] : "admin";
        string password = args.Length > 1 ? args[1] : "admin";
        try
        {
            Console.WriteLine("Global database: " + DALEngine.ConnectionOM.ServerName + " / " + DALEngine.ConnectionOM.DatabaseName);
            if (!DALEngine.IsSettedUp)
            {
                if (Array.IndexOf(args, "--setup") < 0)
                {
                    Console.WriteLine("The global database does not exist; run with --setup to create it.");
                    return 1;
                }
                DALEngine.Setup(login, password);
            }

            var user = DALEngine.LoginUser(login, password);
            if (user == null)
            {
                Console.WriteLine("Login refused for " + login);
                return 1;
            }
            Console.WriteLine("Logged in: " + user.FullName);
            Console.WriteLine("Countries in the global database: " + new Obdalin.CYTELIO.DAL.Global.CountryDAO().GetAll().Count);
            DALEngine.LogOff();
            return 0;
        }
        catch (Exception ex)
        {
            // Only the first inner exception's message is added.
            Console.WriteLine("Failed: " + ex.Message + (ex.InnerException != null ? " (" + ex.InnerException.Message + ")" : ""));
            return 2;
        }
    }
}
