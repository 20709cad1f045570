/*
 * Runs folder-database jobs end to end against a local SQL Server process that each test instance
 * starts, with its data under a unique temp folder. Each test writes a config file whose
 * obdalinTDAL section points at that server, creates a fresh AppDomain that reads it, and calls
 * one Jobs method there across the domain boundary. Each job first sets up the global database,
 * logs in, and creates and opens a folder through OpenNewFolder. It then works with entities,
 * subqueries, custom fields, rename, backup, restore or copy, and returns a "|"-joined string that
 * the test compares. Because statics are per AppDomain, each job starts with fresh DALEngine
 * state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;
using Xunit;

namespace Obdalin.CYTELIO.DAL.Tests
{
    using GFolder = Obdalin.CYTELIO.OM.Global.Folder;
    using GFolderDAO = Obdalin.CYTELIO.DAL.Global.FolderDAO;
    using GRoot = Obdalin.CYTELIO.OM.Global.Root;
    using GRootDAO = Obdalin.CYTELIO.DAL.Global.RootDAO;
    using GCurrencyDAO = Obdalin.CYTELIO.DAL.Global.CurrencyDAO;

    /// <summary>
    /// Folder-database jobs on the SQL Server stand-in (stubs/SqlServer): the global database is set up,
    /// a folder database is made from the DAL's own folder script and the folder is created and opened
    /// through the global FolderDAO and DALEngine, as the host does; then entities, custom fields, folder
    /// rename, backup, restore and copy run on it.
    /// </summary>
    public class FolderDatabaseTests : IDisposable
    {
        /// <summary>
        /// The sa password the server starts with; InDomain puts the same value into the connection
        /// string.
        /// </summary>
        const string SaPassword = "Dal!Sa2022";
        /// <summary>
        /// Unique per test instance, so runs never share data files, configs or backups; Dispose
        /// deletes the whole tree.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "dalfolder-" + Guid.NewGuid().ToString("N"));
        readonly SqlServerStandIn.SqlServer server;

        public FolderDatabaseTests()
        {
            // Port 0 lets the server choose its port, which is read back through server.Port;
            // logging is on only when SQLSTANDIN_LOG is "1".
            server = new SqlServerStandIn.SqlServer(0, Path.Combine(folder, "data"), SaPassword) { Log = Environment.GetEnvironmentVariable("SQLSTANDIN_LOG") == "1" };
            server.Start();
        }

        public void Dispose()
        {
            // The job's AppDomain is left to end with the test host: unloading it after these jobs crashed Mono's test host.
            server.Dispose();
            // Cleanup failures are swallowed so that a locked file cannot fail a test that has
            // already passed.
            try { Directory.Delete(folder, true); } catch { }
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so each call gets its own server,
        /// config file and domain.
        /// </summary>
        Jobs InDomain()
        {
            string config = Path.Combine(folder, "dal.config");
            // Integrated Security=false makes the DAL log in with the sa user and password instead
            // of Windows authentication.
            string conn = $"Server=127.0.0.1,{server.Port};Initial Catalog=ObdalinGlobal;User ID=sa;Password={SaPassword};Integrated Security=false";
            // configSections maps obdalinTDAL to ConfigSection, useConnection="1" selects the only
            // entry, and Obdalin.App.DocTmp points at folder/tmp, which is created right after.
            File.WriteAllText(config,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
                "<section name=\"obdalinTDAL\" type=\"Obdalin.CYTELIO.DAL.ConfigSection, Obdalin.CYTELIO.DAL\" /></configSections>" +
                "<appSettings><add key=\"Obdalin.App.DocTmp\" value=\"" + Path.Combine(folder, "tmp") + "\" /></appSettings>" +
                "<obdalinTDAL><setup useConnection=\"1\" /><connections>" +
                $"<add code=\"1\" globalConnString=\"{conn}\" dialect=\"MsSql2005Dialect\" />" +
                "</connections></obdalinTDAL></configuration>");
            Directory.CreateDirectory(Path.Combine(folder, "tmp"));
            // The new domain loads assemblies from the test's base directory but reads the
            // generated file as its config, so DALEngine there sees this server instead of the
            // test assembly's App.config.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            var domain = AppDomain.CreateDomain("dal-" + Guid.NewGuid().ToString("N"), null, setup);
            // Jobs derives from MarshalByRefObject, so the returned object is a proxy: each call
            // runs inside the new domain, and only the string result comes back.
            return (Jobs)domain.CreateInstanceAndUnwrap(typeof(Jobs).Assembly.FullName, typeof(Jobs).FullName);
        }

        [Fact]
        public void EntitiesOfTwoKindsAreStoredAndReadBackInANewFolder_GlobalCurrencyLoadsByItsCode()
        {
            // Expected: the currency's code and name, then the customers by code with their
            // third's name, then the GL accounts by code.
            Assert.Equal("EUR:Euro|C1=Alpha,C2=Beta|400000=Customers,440000=Suppliers", InDomain().EntityDaos());
        }

        [Fact]
        public void Serializer_JsonNamesTheThirdOfACustomerByItsCode()
        {
            // The first customer's third matches by Id and name; the unknown code C9 leaves Third
            // null.
            Assert.Equal("True|Alpha|True", InDomain().ThirdByCode());
        }

        [Fact]
        public void SubQueryJoinsAreTiedByFolderOnlyWhenTheSubQueryRootHasAFolder()
        {
            // Both thirds are expected, sorted by code.
            Assert.Equal("C1,F1", InDomain().SubQueryJoin());
        }

        [Fact]
        public void TwoCustomFieldsAreAddedToThirds_AndANamelessOneIsRefused()
        {
            // Expected: the empty name is refused, Colour and Rank exist after the commit, and
            // Size was never added.
            Assert.Equal("refused|True|True|False", InDomain().CustomFields());
        }

        [Fact]
        public void AFolderIsRenamedBackedUpAndRestoredUnderAnotherName()
        {
            // Expected: the database name after the rename, the new folder name, the old database
            // gone, the renamed database present, and C1's name read from the restored copy.
            Assert.Equal("90000001_F2|Folder two|False|True|Alpha", InDomain().FolderOperations(Path.Combine(folder, "f2.bak")));
        }

        [Fact]
        public void AFolderIsBackedUpRestoredToThatStateAndItsCustomerCopiedIntoAnotherFolder()
        {
            // restored: C2, made after the backup, is gone; copied: F2 gets C1 with its third
            Assert.Equal("C1=Alpha|C1=Alpha", InDomain().FolderBackupRestoreCopy(Path.Combine(folder, "tmp", "f1.zip")));
        }

        [Fact]
        public void Zip_CompressesItsEntriesAsSet_AndUnzipReadsThemWithThePassword()
        {
            // The last argument of Zip is true here, and reading the archive back with DotNetZip
            // shows BZip2 compression; Unzip with the same password must give back the original
            // text.
            string source = Path.Combine(folder, "zipped"), zip = Path.Combine(folder, "z.zip");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "a.txt"), "Alpha");
            ArchiveUtility.Zip(source, zip, "zip-secret", true);
            using (var read = Ionic.Zip.ZipFile.Read(zip))
                Assert.Equal(Ionic.Zip.CompressionMethod.BZip2, read["a.txt"].CompressionMethod);
            ArchiveUtility.Unzip(zip, Path.Combine(folder, "unzipped"), "zip-secret");
            Assert.Equal("Alpha", File.ReadAllText(Path.Combine(folder, "unzipped", "a.txt")));
        }

        /// <summary>The jobs as a host calls them, inside the AppDomain that reads the test's config.</summary>
        public class Jobs : MarshalByRefObject
        {
            /// <summary>
            /// Every public job wraps its whole body in the runner of GlobalDatabaseTests.Jobs and
            /// returns that runner's string.
            /// </summary>
            static string OnDalThread(Func<string> job) => GlobalDatabaseTests.Jobs.OnDalThread(job);

            /// <summary>Sets the global database up, logs in, and creates and opens a folder of a new licence.</summary>
            internal static GFolder OpenNewFolder(string code)
            {
                // Setup and LoginUser must come before any DAO call; SaveNewFolder later takes the
                // user from DALEngine.CurrentContext.GlobalUser.
                DALEngine.Setup("admin@example.test", "Secret1");
                DALEngine.LoginUser("admin@example.test", "Secret1");
                // The folder databases in these jobs end up with names such as "90000001_F1",
                // which start with this licence code.
                var licence = new Licence { Code = "90000001", Name = "Test licence", Edition = LicenceEdition.Free };
                new LicenceDAO().InsertCommit(licence);
                return OpenNewFolder(code, licence);
            }

            /// <summary>Makes the folder database from the DAL's folder script, creates the folder as the host does and opens it.</summary>
            internal static GFolder OpenNewFolder(string code, Licence licence)
            {
                // Exactly one server row must exist in the global database; Single throws on none
                // or on several.
                var sqlServer = new ServerDAO().GetAll().Single();
                string dbName = DatabaseUtility.CreateDbName(licence.Code, code);
                // The database is created over the neutral connection, then the folder script runs
                // over a connection to the new database, so its tables exist before any global row
                // points at it.
                DatabaseUtility.CreateDatabase(DatabaseUtility.GetNeutralConnectionString(), dbName);
                DatabaseUtility.ExecuteBatchQuery(DatabaseUtility.GetLocalConnectionString(sqlServer, dbName), DatabaseUtility.MakeCreateFolderScript(), dbName);

                // Both the original and the current version are set to the running DAL version, in
                // the form ToMMString returns.
                string version = ReflectionHelper.GetDALRuntimeVersion().ToMMString();
                // The Root row ties the folder code to its database and server; it is committed
                // first because the folder needs root.Id.
                var root = new GRoot { Code = code, Name = "Folder " + code, DBName = dbName, Server_Id = sqlServer.Id, DBOrigVersion = version, DBCurrVersion = version };
                new GRootDAO().InsertCommit(root);

                // Currency, language and country are looked up by code in the global data, so EUR,
                // en and BE must exist after Setup.
                var gfolder = new GFolder
                {
                    Code = code, Name = "Folder " + code, Root_Id = root.Id, Licence_Id = licence.Id,
                    Currency_Id = new GCurrencyDAO().LoadByCode("EUR").Id,
                    Language_Id = new Obdalin.CYTELIO.DAL.Global.LanguageDAO().LoadByCode("en").Id,
                    Country_Id = new Obdalin.CYTELIO.DAL.Global.CountryDAO().LoadByCode("BE").Id,
                };
                // The global user comes from the current login context; the two false flags are
                // passed as they are.
                new GFolderDAO().SaveNewFolder(gfolder, DALEngine.CurrentContext.GlobalUser, false, false);

                // The folder is reloaded by Id, and that loaded copy, whose Root and Licence the
                // later jobs read, is made the current context so that folder DAOs work on its
                // database.
                gfolder = new GFolderDAO().Load(gfolder.Id);
                DALEngine.ChangeContextValues(gfolder);
                return gfolder;
            }

            public string EntityDaos() => OnDalThread(() =>
            {
                OpenNewFolder("F1");
                // Global DAOs can still be used after the folder has been opened.
                var eur = new GCurrencyDAO().LoadByCode("EUR");

                // Each third is committed before its customer, so the customer insert can
                // reference it.
                foreach (var c in new[] { ("C1", "Alpha"), ("C2", "Beta") })
                {
                    var third = new Third { Code = c.Item1, Name = c.Item2 };
                    new ThirdDAO().InsertCommit(third);
                    new CustomerDAO().InsertCommit(new Customer { Code = c.Item1, Third = third });
                }
                foreach (var a in new[] { ("400000", "Customers"), ("440000", "Suppliers") })
                    new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO().InsertCommit(new Obdalin.CYTELIO.OM.Accounting.GLAccount { Code = a.Item1, Name = a.Item2 });

                // Each customer is reloaded by Id, and its third's name is read from the loaded
                // copy.
                var customers = new CustomerDAO().GetAll().OrderBy(c => c.Code).Select(c => c.Code + "=" + new CustomerDAO().Load(c.Id).Third.Name);
                var accounts = new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO().GetAll().OrderBy(a => a.Code).Select(a => a.Code + "=" + a.Name);
                return eur.Code + ":" + eur.Name + "|" + string.Join(",", customers) + "|" + string.Join(",", accounts);
            });

            // thirds (C1 and the folder's own F1) with no contact reference: the subquery's root (ContactReference) has no Folder_Id, its joined Contact has
            public string SubQueryJoin() => OnDalThread(() =>
            {
                OpenNewFolder("F1");
                new ThirdDAO().InsertCommit(new Third { Code = "C1", Name = "Alpha" });
                // The subquery is rooted at ContactReference with the alias "cr", and Contact is
                // inner-joined as "c" on Id = Contact_Id.
                var references = DetachedCriteria.For<ContactReference>("cr")
                    .CreateAlias(JoinType.InnerJoin, "c", typeof(Contact), "Id", "Contact_Id")
                    .SetProjection(Projections.Property("Id"));
                // No contact reference exists, so NOT EXISTS holds for every third and all of them
                // are listed, sorted by code.
                return string.Join(",", new ThirdDAO().CreateCriteria().Add(Condition.Not(Condition.Exists(Projections.SubQuery(references))))
                    .List<Third>().Select(t => t.Code).OrderBy(c => c));
            });

            public string CustomFields() => OnDalThread(() =>
            {
                OpenNewFolder("F1");
                string refused = "accepted";
                // The nameless property must throw CustomizationException; any other exception
                // type would escape and fail the job.
                try { CustomizationTools.AddCustomProperty(typeof(Third), new PropertyMeta { PropertyName = "", Type = CustomPropertyType.String }); }
                catch (CustomizationException) { refused = "refused"; }
                CustomizationTools.AddCustomProperty(typeof(Third), new PropertyMeta { PropertyName = "Colour", Type = CustomPropertyType.String });
                CustomizationTools.AddCustomProperty(typeof(Third), new PropertyMeta { PropertyName = "Rank", Type = CustomPropertyType.Int });
                // All three checks below run after this commit.
                CustomizationTools.CommitCustomizationChanges();
                return refused + "|" + CustomizationTools.ExistsCustomProperty(typeof(Third), "Colour") + "|" +
                       CustomizationTools.ExistsCustomProperty(typeof(Third), "Rank") + "|" + CustomizationTools.ExistsCustomProperty(typeof(Third), "Size");
            });

            public string FolderOperations(string backupFile) => OnDalThread(() =>
            {
                var gfolder = OpenNewFolder("F1");
                new ThirdDAO().InsertCommit(new Third { Code = "C1", Name = "Alpha" });

                // The rename also shows in the database name, which is read from the reloaded
                // Root.
                DALEngine.ChangeFolderCodeAndName(gfolder, "F2", "Folder two");
                var renamed = new GFolderDAO().Load(gfolder.Id);
                string db = renamed.Root.DBName;
                // The renamed database is backed up to backupFile, and that file is then restored
                // into the new database 90000001_R1.
                DALEngine.BackupDatabase(renamed, db, backupFile);
                DALEngine.RecoveryDatabase(renamed, "90000001_R1", backupFile);

                var sqlServer = new ServerDAO().GetAll().Single();
                // Read over plain SQL with a parameter, outside any DAO, to show that the restored
                // database holds C1.
                object restoredName = DatabaseUtility.ExecuteScalar(DatabaseUtility.GetLocalConnectionString(sqlServer, "90000001_R1"),
                    "SELECT [Name] FROM [Third] WHERE [Code] = @c", new System.Data.SqlClient.SqlParameter("@c", "C1"));
                return db + "|" + new FolderDAO().Load(gfolder.Id).Name + "|" + DALEngine.IsExistLocalDatabase(renamed, "90000001_F1") + "|" +
                       DALEngine.IsExistLocalDatabase(renamed, db) + "|" + restoredName;
            });

            // the folder's central account type of customers, as the user's chart has it
            static void AddCustomerCentralType() =>
                new Obdalin.CYTELIO.DAL.Accounting.CentralAccountTypeDAO().InsertCommit(new Obdalin.CYTELIO.OM.Accounting.CentralAccountType { Code = "CUS", Name = "Customers" });

            public string FolderBackupRestoreCopy(string zip) => OnDalThread(() =>
            {
                var gfolder = OpenNewFolder("F1");
                // The central account type of customers goes in before any customer is inserted.
                AddCustomerCentralType();
                var receivable = new Obdalin.CYTELIO.OM.Accounting.GLAccount { Code = "400000", Name = "Customers" };
                var advances = new Obdalin.CYTELIO.OM.Accounting.GLAccount { Code = "400100", Name = "Advances" };
                new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO().InsertCommit(receivable);
                new Obdalin.CYTELIO.DAL.Accounting.GLAccountDAO().InsertCommit(advances);
                var third = new Third { Code = "C1", Name = "Alpha" };
                new ThirdDAO().InsertCommit(third);
                // The customer refers to both GL accounts by Id; both were committed above, so
                // their Ids are set.
                new CustomerDAO().InsertCommit(new Customer { Code = "C1", Third = third, GLAccount_Id = receivable.Id, GLAccount2_Id = advances.Id });

                var sqlServer = new ServerDAO().GetAll().Single();
                // The constructor's arguments are passed as they stand, and the list names the
                // single zip to write. The initializer gives the folder, a connection parsed from
                // the folder's local connection string, the global database name, the zip
                // password, and a signature that copies the root's version fields.
                var backup = new Obdalin.CYTELIO.DAL.DatabaseCreation.BackupFolder("1.0.0", true, new System.Collections.Generic.List<string> { zip }, false, false, false, false)
                {
                    BKFolder = gfolder,
                    Connection = ConnectionSettings.FromString(DatabaseUtility.GetLocalConnectionString(sqlServer, gfolder.Root.DBName)),
                    GlobalDatabaseName = "ObdalinGlobal",
                    ZipPwd = "zip-secret",
                    FolderSignature = new BackupFolderSignature { Subject = "Before the copy", Note = "", DatabaseOriginalVersion = gfolder.Root.DBOrigVersion, DatabaseCurrentVersion = gfolder.Root.DBCurrVersion },
                };
                // The backup is taken before C2 exists.
                backup.Perform();

                // a later change, then the folder goes back to the state of the backup
                var later = new Third { Code = "C2", Name = "Beta" };
                new ThirdDAO().InsertCommit(later);
                new CustomerDAO().InsertCommit(new Customer { Code = "C2", Third = later });
                // The archive is unpacked next to itself with the same password, and RestoreFolder
                // reads from that directory.
                string unzipped = Path.Combine(Path.GetDirectoryName(zip), "unzipped");
                ArchiveUtility.Unzip(zip, unzipped, "zip-secret");
                // RestorePreviousState with CheckBackupHash puts F1's database back to the
                // backed-up content, so C2 is gone afterwards.
                var restore = new Obdalin.CYTELIO.DAL.DatabaseCreation.RestoreFolder("1.0.0", Path.GetDirectoryName(zip), null, gfolder, Path.GetDirectoryName(zip))
                {
                    Connection = ConnectionSettings.FromString(DatabaseUtility.GetLocalConnectionString(sqlServer, gfolder.Root.DBName)),
                    UnzipDirectory = unzipped,
                    ZipPwd = "zip-secret",
                    RestoreType = RestoreFolderType.RestorePreviousState,
                    CheckBackupHash = true,
                };
                restore.Perform();
                // Read while F1 is still the open folder, before F2 is opened.
                string restored = string.Join(",", new CustomerDAO().GetAll().Select(c => c.Code + "=" + new ThirdDAO().Load(c.Third_Id).Name));

                // the customers of F1 copied into a new folder F2
                OpenNewFolder("F2", gfolder.Licence);
                // F2 needs its own central account type of customers before the copy.
                AddCustomerCentralType();
                // BulkCopy copies from folder code F1 into the folder that is now open, F2; the GL
                // account codes used here are six digits long, and SourceAccountLength is 6.
                new Obdalin.CYTELIO.DAL.DatabaseCreation.BulkCopy("F1", true, false, false, false, false, false, false, false, "en", null) { SourceAccountLength = 6 }.Perform();
                return restored + "|" + string.Join(",", new CustomerDAO().GetAll().Select(c => c.Code + "=" + new ThirdDAO().Load(c.Third_Id).Name));
            });

            // 028's serializer: JSON read into a customer; "ThirdCode" is looked up in the folder through ThirdDAO.LoadByCode.
            public string ThirdByCode() => OnDalThread(() =>
            {
                OpenNewFolder("F1");
                var third = new Third { Code = "C1", Name = "Alpha" };
                new ThirdDAO().InsertCommit(third);

                // The JSON names the third only by its code, and the converter resolves that code
                // in the open folder.
                var found = (Customer)Obdalin.Serializer.ObdalinConverter.FromJsonToObdalinObject("{\"Code\":\"K1\",\"ThirdCode\":\"C1\"}", typeof(Customer));
                var unknown = (Customer)Obdalin.Serializer.ObdalinConverter.FromJsonToObdalinObject("{\"Code\":\"K2\",\"ThirdCode\":\"C9\"}", typeof(Customer));
                // The null-conditional reads keep an unresolved Third from throwing, so a missing
                // third shows up as "True" in the last field.
                return (found.Third?.Id == third.Id) + "|" + found.Third?.Name + "|" + (unknown.Third == null);
            });
        }
    }
}
