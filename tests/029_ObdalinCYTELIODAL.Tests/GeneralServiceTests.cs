/*
 * Runs ProcessWorker file and process calls against a local general service and a local SQL
 * Server, both started for each test. Every Jobs object lives in its own AppDomain whose generated
 * config file holds the DAL section. The SQL server starts first because the service is given the
 * global connection string. InDomain writes a generalServiceConnection with the service URL, the
 * login and a password of the caller's choice, so one test can build one domain with the right
 * password and another with a wrong one. Results come back as "|"-joined strings, and the test
 * also checks the files that the service wrote under its folder.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.DAL.ObdalinGeneralService;
using Obdalin.CYTELIO.OM.Global;
using Xunit;

namespace Obdalin.CYTELIO.DAL.Tests
{
    /// <summary>
    /// ProcessWorker against the General Service replacement (stubs/GeneralService) on 127.0.0.1, its address and
    /// credentials in the generalServiceConnection setting, the global database on the SQL Server stand-in. The jobs
    /// run in their own AppDomain whose config file holds the obdalinTDAL section (DALEngine keeps it in statics).
    /// </summary>
    public class GeneralServiceTests : IDisposable
    {
        const string SaPassword = "Dal!Sa2022";
        readonly string folder = Path.Combine(Path.GetTempPath(), "dalgs-" + Guid.NewGuid().ToString("N"));
        readonly SqlServerStandIn.SqlServer sql;
        readonly GeneralService.Server gs;
        readonly string globalConnection;

        public GeneralServiceTests()
        {
            sql = new SqlServerStandIn.SqlServer(0, Path.Combine(folder, "data"), SaPassword);
            sql.Start();
            globalConnection = $"Server=127.0.0.1,{sql.Port};Initial Catalog=ObdalinGlobal;User ID=sa;Password={SaPassword};Integrated Security=false";
            // The service gets port 0, its storage folder, the login and password it accepts, the
            // global connection string, and 2000 as given.
            gs = new GeneralService.Server(0, Path.Combine(folder, "gs"), "gs-user", "gs-pass", globalConnection, 2000);
            gs.Start();
        }

        public void Dispose()
        {
            // The jobs' AppDomains end with the test host: Mono's host crashed in later domains once one was unloaded.
            gs.Dispose();
            sql.Dispose();
            try { Directory.Delete(folder, true); } catch { }
        }

        Jobs InDomain(string gsPassword)
        {
            // The config file is named after the password, so the two domains of one test read
            // separate files.
            string config = Path.Combine(folder, gsPassword + ".config");
            File.WriteAllText(config,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
                "<section name=\"obdalinTDAL\" type=\"Obdalin.CYTELIO.DAL.ConfigSection, Obdalin.CYTELIO.DAL\" /></configSections>" +
                "<obdalinTDAL><setup useConnection=\"1\" /><connections>" +
                $"<add code=\"1\" globalConnString=\"{globalConnection}\" dialect=\"MsSql2005Dialect\" />" +
                $"</connections><generalServiceConnection enabled=\"true\" login=\"gs-user\" password=\"{gsPassword}\" url=\"{gs.BaseUrl}\" />" +
                "</obdalinTDAL></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            var domain = AppDomain.CreateDomain("dalgs-" + Guid.NewGuid().ToString("N"), null, setup);
            return (Jobs)domain.CreateInstanceAndUnwrap(typeof(Jobs).Assembly.FullName, typeof(Jobs).FullName);
        }

        [Fact]
        public void ProcessWorker_WritesAndReadsAFile_RunsAndCancelsAProcess_AndAWrongPasswordIsRefused()
        {
            string source = Path.Combine(folder, "report.txt");
            File.WriteAllText(source, "Balance 2026: 1.250,00 EUR");

            var jobs = InDomain("gs-pass");
            // Expected order: the file text read back, IsRunning, the posted status and Active,
            // the status returned by the cancel, then the stored status and Active.
            Assert.Equal("Balance 2026: 1.250,00 EUR|True|Processing|True|Canceled|Canceled|False",
                jobs.Run(source, Path.Combine(folder, "out")));
            // The service stores a written file under its folder at the relative path that was
            // given.
            Assert.Equal("Balance 2026: 1.250,00 EUR", File.ReadAllText(Path.Combine(folder, "gs", "docs", "report.txt")));

            jobs = InDomain("wrong");
            // The wrong password yields a 401 in the exception message, and no file is stored
            // under refused.
            Assert.Contains("401", jobs.WriteWithWrongPassword(source));
            Assert.False(File.Exists(Path.Combine(folder, "gs", "refused", "report.txt")));
        }

        /// <summary>The jobs as a host calls them, inside the AppDomain that reads the test's config.</summary>
        public class Jobs : MarshalByRefObject
        {
            static string OnDalThread(Func<string> job) => GlobalDatabaseTests.Jobs.OnDalThread(job);

            public string Run(string source, string outputPath) => OnDalThread(() =>
            {
                DALEngine.Setup("admin@example.test", "Secret1");
                // The local file is addressed by a file Uri, and the second argument is its path
                // on the service.
                ProcessWorker.WriteFileToGS(new Uri(source), "docs/report.txt");
                Directory.CreateDirectory(outputPath);
                // ReadFileFromGS returns the bytes, which are decoded as UTF-8; outputPath is
                // created first so that it exists.
                string read = Encoding.UTF8.GetString(ProcessWorker.ReadFileFromGS("docs/report.txt", outputPath));

                var process = new Process { Name = "Recalculate balances", Module_Id = Guid.NewGuid(), Type = Obdalin.CYTELIO.OM.ProcessType.ExecuteNow };
                ProcessWorker.RunProcess(process);
                // RunProcess fills EndPoint, which is used to ask the service whether the process
                // runs, and stores the process so that it can be loaded by Id.
                bool running = ProcessWorker.IsRunning(process.EndPoint);
                var posted = new ProcessDAO().Load(process.Id);

                var canceled = ProcessWorker.CancelProcess(process);
                var stored = new ProcessDAO().Load(process.Id);
                // Status is stored as a number and cast to ProcessQueueStatus for the text:
                // Processing while active, then Canceled with Active false.
                return string.Join("|", read, running, (ProcessQueueStatus)posted.Status, posted.Active, canceled.Status, (ProcessQueueStatus)stored.Status, stored.Active);
            });

            public string WriteWithWrongPassword(string source) => OnDalThread(() =>
            {
                // Only LoginUser is called: this runs after Run in the same test, which has
                // already set up the global database on the shared server.
                DALEngine.LoginUser("admin@example.test", "Secret1");
                // Assert.Throws inside the domain catches the exception, so that only its message
                // crosses back as a string.
                var error = Assert.Throws<GeneralServiceConnectionException>(() => ProcessWorker.WriteFileToGS(new Uri(source), "refused/report.txt"));
                return error.Message;
            });
        }
    }
}
