/*
 * Starts one SqlServer per test class on the port it picks when given 0, with its data in a fresh
 * temp folder that Dispose removes. ConnectionString builds unpooled logins to that server, by
 * default sa on master. MakeFolder creates a named database from the library's embedded scripts,
 * first creating and seeding ObdalinClassicDB if the server lacks it. It returns the connection
 * text that BrideVio's SQL mode takes.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Resources;
using Obdalin.Database;
using SqlServerStandIn;

namespace ObdalinDatabase.Sql.Tests
{
    /// <summary>The SQL Server stand-in on a free port of 127.0.0.1, with its data in a fresh folder.</summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string SaPassword = "Test!Sa2022";
        public readonly SqlServer Server;
        public readonly string Folder;

        public ServerFixture()
        {
            // The GUID in "N" form keeps each fixture's folder apart from other runs.
            Folder = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));
            // Logging is on only when SQLSTANDIN_LOG is exactly "1".
            Server = new SqlServer(0, Path.Combine(Folder, "data"), SaPassword) { Log = Environment.GetEnvironmentVariable("SQLSTANDIN_LOG") == "1" };
            Server.Start();
        }

        /// <summary>
        /// Pooling is off, so disposing a connection closes it on the server instead of leaving it
        /// in the pool.
        /// </summary>
        public string ConnectionString(string database = "master", string user = "sa", string password = SaPassword) =>
            new SqlConnectionStringBuilder { DataSource = "127.0.0.1," + Server.Port, InitialCatalog = database, UserID = user, Password = password, Pooling = false }.ConnectionString;

        /// <summary>The library's own database scripts (shared ones first, then by number).</summary>
        static string[] Scripts(string prefix)
        {
            // Resource keys look like prefix_number_name. Only keys starting with prefix plus "_"
            // are kept, they are sorted on the number as an integer, so 100 follows 20, and each
            // key's text is returned rather than its name. A key whose second part is not a number
            // makes int.Parse throw.
            var rm = new ResourceManager("Obdalin.Database.Core.Properties.Resources", typeof(BrideVio).Assembly);
            var set = rm.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
            return set.Cast<DictionaryEntry>().Select(e => (string)e.Key)
                .Where(k => k.StartsWith(prefix + "_"))
                .OrderBy(k => int.Parse(k.Split('_')[1]))
                .Select(k => rm.GetString(k)).ToArray();
        }

        static void Run(SqlConnection c, string sql) => new SqlCommand(sql, c).ExecuteNonQuery();

        /// <summary>A folder database as the migration leaves it (the library's scripts), beside ObdalinClassicDB;
        /// gives the BrideVio SQL connection text.</summary>
        public string MakeFolder(string name)
        {
            using (var c = new SqlConnection(ConnectionString()))
            {
                c.Open();
                // The classic database is made once per server, and later MakeFolder calls reuse
                // it.
                if ((int)new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = 'ObdalinClassicDB'", c).ExecuteScalar() == 0)
                {
                    Run(c, "CREATE DATABASE [ObdalinClassicDB]");
                    c.ChangeDatabase("ObdalinClassicDB");
                    // Shared BOTHDB scripts run before the WBCDB ones.
                    foreach (var s in Scripts("BOTHDB").Concat(Scripts("WBCDB"))) Run(c, s);
                    c.ChangeDatabase("master");
                }
                // Each name can be used once per fixture, because a second CREATE DATABASE with
                // the same name fails.
                Run(c, $"CREATE DATABASE [{name}]");
                c.ChangeDatabase(name);
                foreach (var s in Scripts("BOTHDB")) Run(c, s);
            }
            string dir = Path.Combine(Folder, name);
            Directory.CreateDirectory(dir);
            // The returned text is "<SQL>", then the connection string for the new database, then
            // "<DIR>", then the directory path.
            return "<SQL>" + ConnectionString(name) + "<DIR>" + dir;
        }

        public void Dispose()
        {
            Server.Dispose();
            // Errors while deleting the folder are ignored, so Dispose does not throw after the
            // server stops.
            try { Directory.Delete(Folder, true); } catch { }
        }
    }
}
