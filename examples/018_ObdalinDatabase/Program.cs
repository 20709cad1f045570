using System;
using System.IO;
using Obdalin.Database;

// Creates the library's classes the way the host does and runs the jobs that need no server:
// the users.data settings file and the SQL engine's error texts (SQL mode).
class Program
{
    static int Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "018_example");
        Directory.CreateDirectory(folder);

        var users = new UsersXml();
        bool written = users.CreateXmlUsersFile(folder, "Data Source=127.0.0.1,1433;User ID=sa;Password=Example-1", "12345678");
        Console.WriteLine($"users.data written: {written} ({Path.Combine(folder, "users.data")})");

        bool read = new UsersXml().GetUsersServerInfo(folder, out string server, out string user, out _, out bool winAuth);
        Console.WriteLine($"read back: {read}, server {server}, user {user}, windows auth {winAuth}");
        Console.WriteLine("connection: " + new UsersXml(Path.Combine(folder, "users.data")).GetConnectionString());

        var engine = new BrideVio { TypeOfConnection = "SQL" };
        string text = "";
        int len = 0;
        engine.GetErrorString(5035, ref text, ref len);
        Console.WriteLine($"SQL engine, error 5035: {text}");
        return written && read ? 0 : 1;
    }
}
