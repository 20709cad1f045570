using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using Obdalin.CYTELIO.OM;
using Xunit;

// Mono's first AppDomain.DefaultDomain look-up races when test classes create their domains side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obdalin.CYTELIO.DAL.Tests
{
    using Currency = Obdalin.CYTELIO.OM.Global.Currency;
    using CurrencyDAO = Obdalin.CYTELIO.DAL.Global.CurrencyDAO;

    /// <summary>
    /// Setup, login and BaseDAO on the SQL Server stand-in (stubs/SqlServer): the global database is set up from the embedded
    /// scripts, the administrator logs in, and a global entity goes through BaseDAO and a criteria query.
    /// DALEngine keeps its configuration in statics, so the jobs run in their own AppDomain whose config
    /// file holds the obdalinTDAL section pointing at the stand-in.
    /// </summary>
    public class GlobalDatabaseTests : IDisposable
    {
        const string SaPassword = "Dal!Sa2022";
        readonly string folder = Path.Combine(Path.GetTempPath(), "dalstandin-" + Guid.NewGuid().ToString("N"));
        readonly SqlServerStandIn.SqlServer server;
        readonly string globalConnection;

        public GlobalDatabaseTests()
        {
            server = new SqlServerStandIn.SqlServer(0, Path.Combine(folder, "data"), SaPassword) { Log = Environment.GetEnvironmentVariable("SQLSTANDIN_LOG") == "1" };
            server.Start();
            globalConnection = $"Server=127.0.0.1,{server.Port};Initial Catalog=ObdalinGlobal;User ID=sa;Password={SaPassword};Integrated Security=false";
        }

        public void Dispose()
        {
            // The jobs' AppDomains end with the test host: Mono's host crashed in later domains once one was unloaded.
            server.Dispose();
            try { Directory.Delete(folder, true); } catch { }
        }

        Jobs InDomain(string connectionOptions = "")
        {
            string config = Path.Combine(folder, "dal.config");
            File.WriteAllText(config,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
                "<section name=\"obdalinTDAL\" type=\"Obdalin.CYTELIO.DAL.ConfigSection, Obdalin.CYTELIO.DAL\" /></configSections>" +
                "<obdalinTDAL><setup useConnection=\"1\" /><connections>" +
                $"<add code=\"1\" globalConnString=\"{globalConnection}{connectionOptions}\" dialect=\"MsSql2005Dialect\" />" +
                "</connections></obdalinTDAL></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            var domain = AppDomain.CreateDomain("dal-" + Guid.NewGuid().ToString("N"), null, setup);
            return (Jobs)domain.CreateInstanceAndUnwrap(typeof(Jobs).Assembly.FullName, typeof(Jobs).FullName);
        }

        object Scalar(string sql, params SqlParameter[] args)
        {
            using (var c = new SqlConnection(globalConnection + ";Pooling=false"))
            {
                c.Open();
                var cmd = new SqlCommand(sql, c);
                cmd.Parameters.AddRange(args);
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void Setup_CreatesGlobalDatabase_AdministratorLogsIn_AndCurrencyGoesThroughBaseDAO()
        {
            var jobs = InDomain();

            // global database from DB.GlobalDB.sql + Cfg.ConfigureNewGlobal.sql + default data, then login.
            Assert.Equal("admin@example.test|True|True", jobs.Setup("admin@example.test", "Secret1"));
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM [dbo].[User] WHERE [Login] = @l AND [IsGlobalAdmin] = 1", new SqlParameter("@l", "admin@example.test")));
            Assert.Equal("Euro", Scalar("SELECT [Name] FROM [dbo].[Currency] WHERE [CodeISO] = 'EUR'"));

            // a wrong password finds no user; the right one opens a session.
            Assert.Equal("null", jobs.Login("admin@example.test", "wrong"));
            Assert.Equal("admin@example.test|True", jobs.Login("admin@example.test", "secret1"));

            // insert, load, update, criteria query and delete through BaseDAO.
            Assert.Equal("US Dollar|2|USD,XAU|XAU", jobs.Crud());
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM [dbo].[Currency] WHERE [CodeISO] = 'USD'"));
            Assert.Equal("Gold", Scalar("SELECT [Name] FROM [dbo].[Currency] WHERE [CodeISO] = 'XAU'"));
        }

        [Fact]
        public void Setup_WhoseAdministratorRowFails_ReportsTheFailure_AndDropsTheNewGlobalDatabase()
        {
            // the apostrophe of the login ends the string of the administrator's INSERT in Cfg.ConfigureNewGlobal.sql.
            Assert.Throws<Exception>(() => InDomain().Setup("o'neil@example.test", "Secret1"));
            using (var c = new SqlConnection(globalConnection.Replace("ObdalinGlobal", "master") + ";Pooling=false"))
            {
                c.Open();
                Assert.Equal(0, new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = 'ObdalinGlobal'", c).ExecuteScalar());
            }
        }

        [Fact]
        public void ExecuteDataReaderOfABatch_ReturnsAReaderThatReads()
        {
            using (var reader = DatabaseUtility.ExecuteDataReader(globalConnection.Replace("ObdalinGlobal", "master"), "SELECT 7", null))
                Assert.True(reader.Read() && reader.GetInt32(0) == 7);
        }

        [Fact]
        public void ExecuteSQLCommandsOfABatch_WhoseSecondFails_ReportsTheFailure()
        {
            Assert.Throws<SqlException>(() => DatabaseUtility.ExecuteSQLCommand(globalConnection.Replace("ObdalinGlobal", "master"),
                new[] { new SqlCommand("SELECT 1"), new SqlCommand("SELECT * FROM [NoSuchTable]") }));
        }

        [Fact]
        public void DuplicateOriginalSignatures_ReleaseTheirConnection()
        {
            InDomain().Setup("admin@example.test", "Secret1");
            // one pooled connection: a reader left open keeps it, and the second look-up times out
            Assert.Equal("0|0", InDomain(";Max Pool Size=1;Connect Timeout=3").DuplicateSignatures());
        }

        /// <summary>The jobs as a host calls them, inside the AppDomain that reads the test's config.</summary>
        public class Jobs : MarshalByRefObject
        {
            // Sessions are per named thread; each job runs on a fresh thread of this domain.
            internal static string OnDalThread(Func<string> job)
            {
                string result = null; Exception error = null;
                var t = new Thread(() => { try { result = job(); } catch (Exception ex) { error = ex; } });
                t.Start(); t.Join();
                if (error != null) throw new Exception(error.ToString());
                return result;
            }

            public string Setup(string login, string password) => OnDalThread(() =>
            {
                DALEngine.Setup(login, password);
                var user = DALEngine.CurrentContext?.GlobalUser;
                return user == null ? "null" : user.Login + "|" + user.IsGlobalAdmin + "|" + DALEngine.IsSettedUp;
            });

            public string Login(string login, string password) => OnDalThread(() =>
            {
                var user = DALEngine.LoginUser(login, password);
                return user == null ? "null" : user.Login + "|" + DALEngine.CurrentContext.IsAuthenticated;
            });

            public string DuplicateSignatures() => OnDalThread(() =>
                FolderUtility.GetSignatureOriginalStd().Count + "|" + FolderUtility.GetSignatureOriginalStd().Count);

            public string Crud() => OnDalThread(() =>
            {
                DALEngine.LoginUser("admin@example.test", "Secret1");
                var dao = new CurrencyDAO();
                var usd = new Currency { Code = "USD", Name = "Dollar", NumberOfDecimals = 2 };
                dao.InsertCommit(usd);
                var gold = new Currency { Code = "XAU", Name = "Gold", NumberOfDecimals = 4 };
                dao.InsertCommit(gold);

                var loaded = new CurrencyDAO().Load(usd.Id);
                loaded.Name = "US Dollar";
                new CurrencyDAO().UpdateCommit(loaded);
                var reloaded = new CurrencyDAO().Load(usd.Id);

                var found = new CurrencyDAO().CreateCriteria()
                    .Add(Condition.Or(Condition.Eq(Currency.Names.Code, "USD"), Condition.Like(Currency.Names.Name, "Go", MatchMode.Start)))
                    .Order(Currency.Names.Code)
                    .List<Currency>();

                new CurrencyDAO().DeleteCommit(reloaded);
                var left = new CurrencyDAO().CreateCriteria()
                    .Add(Condition.In(Currency.Names.Code, new[] { "USD", "XAU" }))
                    .List<Currency>();

                return reloaded.Name + "|" + reloaded.NumberOfDecimals + "|" +
                       string.Join(",", System.Linq.Enumerable.Select(found, c => c.Code)) + "|" +
                       string.Join(",", System.Linq.Enumerable.Select(left, c => c.Code));
            });
        }
    }
}
