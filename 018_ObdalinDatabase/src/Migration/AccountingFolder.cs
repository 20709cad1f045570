/*
 * Manages accounting-folder databases on SQL Server behind a COM-visible interface. It builds a
 * connection, either explicitly or from data files, and creates the shared ObdalinClassicDB plus a
 * per-folder database named from the folder name and serial number. It also archives a book year
 * by copying tables through a stored procedure, and backs up and restores tables as bcp-exported
 * CSV files with companion structure and format files. Nearly every operation reads and rewrites
 * the shared builder cs, mostly its InitialCatalog, so one of the Initialize methods must run
 * first. Failures come back as false with text in mLastErrorMessage, and the org-file copy methods
 * depend on Init having stored a connected folder.
 */
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Obdalin.Database.Sql;
using Obdalin.Database.Class;
using System.IO.Compression;
using System.Text;
using Obdalin.Database.Class.SQL;
using Microsoft.Win32;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// This class allows you to manage the network of accounting firms and in particular the database migration operation. It inherits from the IAccountingFolder interface.
    /// </summary>
    [Guid("09149a62-c56d-49f4-89bd-db1bfa80627f"), ComVisible(true)]
    public class AccountingFolder : IAccountingFolder
    {
        #region Properties

        /// <summary>
        /// Connection settings shared by every operation. The Initialize methods create it, and
        /// later methods overwrite InitialCatalog before opening connections, so it keeps whatever
        /// catalog the last call chose.
        /// </summary>
        SqlConnectionStringBuilder cs;
        /// <summary>
        /// Receives the exception reported through the out parameter of the private
        /// SqlExecuteNonQuery helper.
        /// </summary>
        Exception lastException;
        /// <summary>
        /// The database on which sql requests are executed
        /// </summary>
        public Sql.SqlDatabase database { get; set; }

        /// <summary>
        /// The folder database (obdalin legacy object requested to accounting firm network folder)
        /// </summary>
        private BrideVio folderDataBase { get; set; }

        /// <summary>
        /// Last error message
        /// </summary>
        public string LastErrorMessage
        {
            // PreserveSig keeps COM interop from wrapping this member in an HRESULT-returning
            // signature, so COM clients receive the string directly.
            [PreserveSig]
            get
            {
                return mLastErrorMessage;
            }
        }
        /// <summary>
        /// Text of the last failure. create and Exist clear it on entry, while backup, restore and
        /// archive paths only write it on failure, so an earlier message can still be present after
        /// a later success.
        /// </summary>
        string mLastErrorMessage = "";
        /// <summary>
        /// Paths of every file BackupTable produces (data, structure and format files), created
        /// lazily. deleteBackupTables removes them and looks at the first entry to decide whether
        /// to remove the backup directory.
        /// </summary>
        List<string> mBackupTableName;
        /// <summary>
        /// Extension given to exported data and structure files; restore and file listing select
        /// files by it, ignoring case.
        /// </summary>
        string exportedExtension = "csv";
        /// <summary>
        /// Suffix that separates a table's structure file from its data file, e.g.
        /// ACME_ACF_STRUCT.csv beside ACME_ACF.csv; file listings exclude names ending in it.
        /// </summary>
        string strucFileSuffixe = "_STRUCT";
        /// <summary>
        /// bcp switches for the legacy restore path, used when no format file accompanies the data:
        /// native mode with a line-feed row terminator and a tab field terminator.
        /// </summary>
        string bcpParametersFormatOld = " -n -r \"0x0a\" -t \t";
        string lineSeparator = "\n";
        /// <summary>
        /// Default bcp switches for export and format-file generation: -N native mode, -C code
        /// page, line-feed rows and tab fields. BackupTableForViewZip and RestoreTable overwrite
        /// this field, and the new value stays in force for later calls on the same instance.
        /// </summary>
        string bcpParametersFormat = " -N -C 65001 -r \"0x0a\" -t \"0x09\"";
        /// <summary>
        /// Separator used to split structure-file lines, which bcp writes in character mode with
        /// tab as its default field terminator.
        /// </summary>
        static string fieldSeparator = "\t";
        /// <summary>
        /// Subdirectory under the output or restore path that holds backup files; when it appears
        /// in the first registered path, deleteBackupTables also removes the directory.
        /// </summary>
        string backupSubDirectoryName = "WB_SQL-DATA";

        /// <summary>
        /// Serial number of accounting folder
        /// </summary>
        string _serialNumber = "";
        /// <summary>
        /// Extension of bcp format files. RestoreTable switches to the format-file path when a file
        /// with this extension and the data file's base name exists.
        /// </summary>
        string formatFileExtension = "fmt";

        /// <summary>
        /// Data types left out of the structure query during backup and skipped when columns are
        /// rebuilt from a format file during restore.
        /// </summary>
        List<string> columnTypeToExclude = new List<string>() { "vector" };

        #endregion
        #region Connection and creation

        /// <summary>
        /// Initializes the connection used to manage the accounting office
        /// </summary>
        /// <param name="serverName">Sql server name</param>
        /// <param name="userLogin">User login</param>
        /// <param name="userPwd">User password</param>
        /// <param name="serialNumber">The account number of accounting folder</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool InitializeConnection(string serverName, string userLogin="", string userPwd="", string serialNumber ="")
        {
            // Later operations append this serial as a _serial suffix to database names. Exist,
            // CreateDatabase and ArchivBookyear skip it when empty, whereas the backup and restore
            // paths concatenate it unconditionally.
            _serialNumber=serialNumber;
            cs = new SqlConnectionStringBuilder();
            // TrustServerCertificate makes the client accept the server certificate without
            // validating its chain.
            cs.TrustServerCertificate = true;
            cs.DataSource = serverName;
            // Integrated security is chosen only when both login and password are empty; a
            // password without a login keeps SQL authentication.
            if (string.IsNullOrEmpty(userLogin) && string.IsNullOrEmpty(userPwd))
            {
                cs.IntegratedSecurity = true;
            }
            if (!string.IsNullOrEmpty(userLogin))
            {
                cs.UserID = userLogin;
            }
            if (!string.IsNullOrEmpty(userPwd))
            {
                cs.Password = userPwd;
            }
            // Always returns true. Nothing is contacted here, so a bad server name only surfaces
            // when a later operation opens a connection.
            return true;
        }

        /// <summary>
        /// Initializes the connection using the xml files of the "data" subdirectory
        /// </summary>
        /// <param name="path">the directory in which one can find the subdirectory "data"</param>
        /// <param name="serialNumber">The account number of accounting folder</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool InitializeConnectionFromXML(string path, string serialNumber = "")
        {
            _serialNumber=serialNumber;
            cs = new SqlConnectionStringBuilder();
            // users.data takes precedence over folder.data when both exist, and the chosen file
            // supplies the whole connection string.
            if (File.Exists(Path.Combine(path, "users.data")))
            {
                UsersXml userXml = new UsersXml(Path.Combine(path, "users.data"));
                cs.ConnectionString = userXml.GetConnectionString();
            }
            else
            {
                FolderXml folderxml = new FolderXml(Path.Combine(path, "folder.data"));
                cs.ConnectionString = folderxml.GetConnectionString();
            }
            // The catalog from the file is cleared so each operation names its own database
            // (master, ObdalinClassicDB or the folder database) before connecting.
            cs.InitialCatalog = "";
            cs.TrustServerCertificate = true;
            return true;
        }

        /// <summary>
        /// Creates an accounting firm
        /// </summary>
        /// <param name="folderName">The name of the accounting folder</param>
        /// <param name="destinationPath">The destination path of the accounting office that will store the file accounting_folder.data associated with the folder</param>
        /// <param name="orgPath"></param>
        /// <param name="usersPath"></param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool create(string folderName, string destinationPath, string orgPath, string usersPath)
        {
            mLastErrorMessage = "";
            // cs stays null until an Initialize method has run; without it the call fails with a
            // message instead of throwing.
            if (cs != null)
            {
                // The current connection string is passed along so CreateDatabase can return to
                // the caller's login when it sets up the licence-specific one.
                if (!CreateDatabase(folderName, cs.ConnectionString, destinationPath, orgPath, usersPath))
                {
                    return false;
                }
                return true;
            }
            else
            {
                mLastErrorMessage = "No connection to database";
            }
            return false;
        }

        /// <summary>
        /// This method check if a folder exist in manager
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        [PreserveSig]
        public bool Exist(string folderName)
        {
            bool ret = false;
            mLastErrorMessage = "";
            try
            {
                // With a serial set, databases are stored as name_serial, e.g. folder ACME with
                // serial 1234 is looked up as ACME_1234.
                if (!string.IsNullOrEmpty(_serialNumber))
                {
                    folderName = folderName + "_" + _serialNumber;
                }
                // Any exception, including the one raised when cs is still null, becomes a false
                // result with its message recorded.
                ret = SQLClass.DatabaseExists(cs.ConnectionString, folderName);
            }
            catch (Exception ex)
            {
                mLastErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Creates an accounting firm
        /// </summary>
        /// <param name="database">The name of the accounting folder</param>
        /// <param name="connectionString">The connection string to sql database</param>
        /// <param name="destinationPath">The destination path of the accounting office that will store the file accounting_folder.data associated with the folder</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        private bool CreateDatabase(string database, string connectionString, string destinationPath, string orgPath, string usersPath)
        {
            SqlConnection conn = null;
            List<ErrorMigration> listErrors = new List<ErrorMigration>();
            ZALRINEXSqlUtils zalrinexSQlUtils = new ZALRINEXSqlUtils();
            int idConnection = 0;
            bool ret = false;
            string sqlCmd = "";
            string tmp = string.Empty;

            // The kind of login held in cs decides two things below: whether the generic server
            // user is switched to, and whether a licence-specific login is created.
            UsersAndRolesTools.TypeOfUser user = UsersAndRolesTools.CheckUserUsed(cs);

            try
            {
                //first open connection on master database
                cs.InitialCatalog = "master";
                // The first connection goes to master because the shared database may not exist
                // yet.
                conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                //check if user exist user
                if (user == UsersAndRolesTools.TypeOfUser.Other || user == UsersAndRolesTools.TypeOfUser.None)
                {
                    // When no matching login exists for an Other or None user, the generic server
                    // user is set up and its connection string replaces cs. tmp keeps that string
                    // so org.data is rewritten later.
                    if (!UsersAndRolesTools.CheckIfUserExist(conn, string.Empty))
                    {
                        // Item1 reports success; Item2 carries either the error text or the
                        // connection string used to rebuild cs.
                        var checkValue2 = UsersAndRolesTools.CheckObdalinGenericServerUser(conn);
                        if (!checkValue2.Item1)
                        {
                            conn.Close();
                            mLastErrorMessage = checkValue2.Item2;
                            return false;
                        }

                        tmp = checkValue2.Item2;
                        conn.Close();

                        cs = new SqlConnectionStringBuilder(tmp);
                        cs.TrustServerCertificate = true;

                        //second open connection on master database
                        conn = new SqlConnection(cs.ConnectionString);
                        conn.Open();
                    }
                }

                // First-time setup path: ObdalinClassicDB is created, its role and user checked,
                // the WBCDB scripts run and the org reference tables imported. When the database
                // already exists, it is only refreshed in the else branch.
                if (!SQLClass.DatabaseExists(cs.ConnectionString, "ObdalinClassicDB"))
                {
                    // CREATE DATABASE runs on the master connection; on failure the method returns
                    // without a message, and the finally block closes the connection.
                    if (!(SQLTools.SqlExecuteNonQuery(SQLTools.GetSQLCreateDatabaseExpr("ObdalinClassicDB"), conn, null, out _)))
                    {
                        return false;
                    }
                    // From here on, the scripts, the org import and the grants all run inside
                    // ObdalinClassicDB.
                    conn.ChangeDatabase("ObdalinClassicDB");

                    // Ensures the database role and user exist for the current login inside the
                    // new shared database.
                    var chekZALRINEXQueriesExecution = UsersAndRolesTools.checkObdalinDatabaseRoleAndUser(conn, "ObdalinClassicDB", cs.UserID);
                    if (!chekZALRINEXQueriesExecution.Item1)
                    {
                        return false;
                    }

                    // Scripts prefixed WBCDB are executed against the shared database; their
                    // failures are collected in listErrors, and the descriptions are joined into
                    // the error message.
                    var scriptDB = GenericTools.GetScriptsArray("WBCDB");
                    if (!GenericTools.CreateSqlScript(scriptDB, conn, ref listErrors))
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var item in listErrors)
                        {
                            sb.AppendLine(item.description);
                        }
                        mLastErrorMessage = sb.ToString();
                        return false;
                    }

                    //AND STORE ORG in NEW DB
                    var orgFiles = System.IO.Directory.GetFiles(orgPath, "*.org",
                                            System.IO.SearchOption.TopDirectoryOnly);

                    //if a table in org files has already a table in obdalinclassicdb then dont import it
                    var command = new SqlCommand($"SELECT [name] FROM sys.tables ", conn);

                    // An org file whose full file name, extension included, matches an existing
                    // table name is dropped from the import list, so a rerun does not import it
                    // twice. Matching ignores case, and each table removes at most one file.
                    using (var reader = command.ExecuteReader())
                    {
                        List<string> orgFileslist = orgFiles.ToList();
                        while (reader.Read())
                        {
                            int index = orgFileslist.FindIndex(x => Path.GetFileName(x).Equals(reader.GetString(0), StringComparison.InvariantCultureIgnoreCase));
                            if (index > -1)
                            {
                                orgFileslist.RemoveAt(index);
                            }
                        }
                        orgFiles = orgFileslist.ToArray();
                    }

                    // Nothing is imported when every org file already has a table.
                    if (orgFiles.Length > 0)
                    {
                        // The bulk importer is bound to the connection that now points at
                        // ObdalinClassicDB, so imported tables land there.
                        Export import = new Export("", "0", "", orgPath, "", true, null, "");
                        import.timerElaspeTime = 10;
                        import.InitBulkConnection(conn);
                        List<string> grantQueries = new();

                        foreach (var org in orgFiles)
                        {
                            // Table names are the upper-cased file names with the .org extension
                            // kept, e.g. zipcode.org becomes ZIPCODE.ORG, which is why the
                            // sys.tables check above compares whole file names.
                            var tablename = Path.GetFileName(org).ToUpper();
                            if (import.MigrateTable(org, tablename))
                            {
                                //grant privilegies to obdalinclassic user
                                grantQueries.Clear();
                                // Each imported table receives the full set of object permissions
                                // for the generic database role; if the grant fails, creation
                                // aborts.
                                var accessRights_object = $"ON [dbo].[{tablename}]";
                                grantQueries.Add($"ALTER {accessRights_object}");
                                grantQueries.Add($"CONTROL {accessRights_object}");
                                grantQueries.Add($"DELETE {accessRights_object}");
                                grantQueries.Add($"INSERT {accessRights_object}");
                                grantQueries.Add($"REFERENCES {accessRights_object}");
                                grantQueries.Add($"SELECT {accessRights_object}");
                                grantQueries.Add($"UPDATE {accessRights_object}");
                                grantQueries.Add($"VIEW CHANGE TRACKING {accessRights_object}");
                                grantQueries.Add($"VIEW DEFINITION {accessRights_object}");
                                if (!UsersAndRolesTools.GrantTo(conn, "ZALRINEX-GeneralDatabase-DatabaseRole", grantQueries.ToArray()))
                                {
                                    conn.Close();
                                    mLastErrorMessage = "Cannot grant rights " + accessRights_object;
                                    return false;
                                }
                            }

                            //generate the bank code index for the IBAN bank code table
                            if (tablename.Equals("BankCode_For_Iban.org", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The IBAN bank code table gets a CODEBIC index built on its DBF
                                // definition; this runs whether or not MigrateTable succeeded for
                                // it.
                                DefTable defTable = import.GetDefTableFromDbf(org, tablename);
                                defTable.indexes = new DefDbfIndex[] { new DefDbfIndex("CODEBIC", "iif (.not. deleted(), COUNTRY + NUMBERBNK, SPACE(5))", "", true, false, false, false) };
                                import.CreateIndexes(defTable);
                            }
                        }
                    }
                }
                else
                {
                    // Existing shared database: a separate connection logs in as the generic user,
                    // using the password from UsersAndRolesTools, directly into ObdalinClassicDB
                    // to create the CopyTable procedure that ArchivBookyear calls.
                    SqlConnection connwbc = new SqlConnection(new SqlConnectionStringBuilder()
                    {
                        TrustServerCertificate = true,
                        DataSource = cs.DataSource,
                        UserID = "ZALRINEX_GENERIC",
                        Password = UsersAndRolesTools.GetGeneratePassword(conn),
                        InitialCatalog = "ObdalinClassicDB"
                    }.ConnectionString);
                    connwbc.Open();

                    //CONTINUE TO CREATE STORED PROC
                    if (!GenericTools.CreateSqlScript(new string[] { "WBCDB_100_CreateProcedure_CopyTable" }, connwbc, ref listErrors))
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var item in listErrors)
                        {
                            sb.AppendLine(item.description);
                        }
                        mLastErrorMessage = sb.ToString();
                        connwbc.Close();
                        return false;
                    }
                    connwbc.Close();

                    //UPDATE OPERATION for existing ObdalinClassicDB
                    if (File.Exists(Path.Combine(orgPath, "org.data")))
                    {
                        // When org.data lists servers, the WBCDB scripts are rerun against
                        // ObdalinClassicDB on the first listed server. Any exception there is
                        // swallowed and listErrors is not inspected, so creation continues either
                        // way.
                        OrgXml orgXml = new OrgXml();
                        if (orgXml.Load(Path.Combine(orgPath, "org.data")))
                        {
                            List<string> servers = new List<string>();
                            servers = orgXml.GetServers();
                            if (servers.Count > 0)
                            {
                                SqlConnection connecting = null;
                                try
                                {
                                    connecting = new SqlConnection(orgXml.GetConnectionString(servers[0]));
                                    connecting.Open();
                                    connecting.ChangeDatabase("ObdalinClassicDB");
                                    var scriptDB = GenericTools.GetScriptsArray("WBCDB");
                                    GenericTools.CreateSqlScript(scriptDB, connecting, ref listErrors);
                                }
                                catch (Exception)
                                {
                                    //Maybe the database in org.data is a legacy one (not c# migration) thus not containing the stored procedure.
                                }
                                finally
                                {
                                    if (connecting != null) connecting.Close();
                                }
                            }
                        }
                    }
                }

                // tmp is non-empty only after the generic server user was set up above; in that
                // case org.data is rewritten with the new server and credentials.
                if (!string.IsNullOrEmpty(tmp))
                {
                    Obdalin.Database.OrgXml orgxml = new OrgXml(orgPath);
                    if (!orgxml.InitializeOrgData(orgPath, cs.DataSource, cs.UserID, cs.Password, cs.IntegratedSecurity)) return false;
                }

                //After creating ObdalinClassicDB, Now create login
                if (user != UsersAndRolesTools.TypeOfUser.Licence && !UsersAndRolesTools.CheckIfUserExist(conn, _serialNumber))
                {

                    // Licence-specific login creation: the connection is reopened with the
                    // caller's original connection string, the serial-based login obtained, and
                    // both connectionString and cs switch to it for the rest of the method.
                    conn.Close();
                    cs = new SqlConnectionStringBuilder(connectionString);
                    cs.TrustServerCertificate = true;

                    //second open connection on master database
                    conn = new SqlConnection(cs.ConnectionString);
                    conn.Open();

                    // Item2 holds the licence login's connection string on success and the error
                    // text otherwise.
                    var checkValue = UsersAndRolesTools.CheckObdalinLicenceServerUser(conn, _serialNumber);
                    if (!checkValue.Item1)
                    {
                        conn.Close();
                        mLastErrorMessage = checkValue.Item2;
                        return false;
                    }

                    // From here on, connectionString holds the licence login, so the folder
                    // database below is created through that login.
                    connectionString = checkValue.Item2;
                    cs = new SqlConnectionStringBuilder(connectionString);
                    cs.TrustServerCertificate = true;

                    var chekZALRINEXQueriesExecution = UsersAndRolesTools.checkObdalinDatabaseRoleAndUser(conn, "ObdalinClassicDB", cs.UserID);
                    if (!chekZALRINEXQueriesExecution.Item1)
                    {
                        return false;
                    }

                    conn.Close();
                    //open ZALRINEX generic connection on ObdalinClassicDB database
                    conn = new SqlConnection(cs.ConnectionString);
                    conn.Open();

                    // sql.data under usersPath is initialized with the parent directory of
                    // usersPath and the login now held in cs.
                    Obdalin.Database.Class.SqlXml sqlxml = new Class.SqlXml(Path.Combine(usersPath, "sql.data"));
                    if (!sqlxml.InitializeOrgData(Path.GetDirectoryName(usersPath), cs.DataSource, cs.UserID, cs.Password, cs.IntegratedSecurity)) return false;
                }

                conn.Close();

                // A separate builder on master leaves cs untouched, since cs's catalog is set to
                // the folder database further down.
                SqlConnectionStringBuilder cs2 = new SqlConnectionStringBuilder(connectionString);
                cs2.TrustServerCertificate = true;
                cs2.InitialCatalog = "master";

                conn = new SqlConnection(cs2.ConnectionString);
                conn.Open();

                // The folder name becomes a SQL database name through GenericTools and is suffixed
                // when a serial is set, e.g. ACME with serial 1234 gives ACME_1234 if the helper
                // leaves ACME unchanged.
                database = GenericTools.computeSQLDataBaseName("", database);
                if (!string.IsNullOrEmpty(_serialNumber)) database = database + "_" + _serialNumber;

                // An existing database with the same name is forced to single-user mode, which
                // rolls back other sessions, and dropped before being recreated, so its content is
                // lost.
                if (Obdalin.Database.Class.SQLClass.DatabaseExists(cs2.ConnectionString, database))
                {
                    sqlCmd = $"ALTER DATABASE [{database}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; " +
                              $" DROP DATABASE IF EXISTS [{database}];";
                }
                sqlCmd += SQLTools.GetSQLCreateDatabaseExpr(database);

                // The drop and create run as one batch; an error throws and is reported through
                // the catch block.
                new SqlCommand(sqlCmd, conn).ExecuteNonQuery();

                // The database role and user must exist for cs.UserID before the schema scripts
                // run under that login.
                var chekDBQueriesExecution = UsersAndRolesTools.checkObdalinDatabaseRoleAndUser(conn, database, cs.UserID);
                conn.Close();
                if (!chekDBQueriesExecution.Item1)
                {
                    mLastErrorMessage = chekDBQueriesExecution.Item2;
                    conn.Close();
                    return false;
                }

                //Set the new DB name
                cs.InitialCatalog = database;

                //open ZALRINEX generic connection on account firm database
                conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                // Scripts prefixed DB build the folder database's schema; errors are gathered the
                // same way as for the WBCDB scripts.
                var scriptDB2 = GenericTools.GetScriptsArray("DB");

                if (!GenericTools.CreateSqlScript(scriptDB2, conn, ref listErrors))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in listErrors)
                    {
                        sb.AppendLine(item.description);
                    }
                    mLastErrorMessage = sb.ToString();
                    return false;
                }

                // A BrideVio folder object is connected over SQL to the new database so FolderXml
                // can write folder.data describing it. idConnection receives the connection
                // identifier that FolderXml also needs.
                BrideVio folder = new BrideVio();
                folder.TypeOfConnection = "SQL";
                folder.HandleStart = 700000;
                (folder.database as Sql.SqlDatabase).sqlServerAddress = cs.DataSource;
                folder.Connect26(zalrinexSQlUtils.Connect26CombineParam(cs.ConnectionString, destinationPath), 0, ref idConnection);
                var connection = (folder.database as Sql.SqlDatabase).sqlClass.mySqlConnection;

                // The final argument here is false, whereas the public CreateFolderXml passes true
                // for the same call.
                if (FolderXml.CreateFolderXml(Path.Combine(destinationPath, "folder.data"), cs.ConnectionString, folder, idConnection, false))
                {
                    ret = true;
                }
                else
                {
                    mLastErrorMessage = "cannot generate folder.data into path: " + destinationPath;
                }

                // Tables opened by the folder object are closed whether or not folder.data was
                // written.
                folder.CloseAllTables();
            }
            catch (Exception ex)
            {
                ret = false;
                mLastErrorMessage = ex.Message;
            }
            finally
            {
                // Only the connection currently held in conn is closed here; each earlier one was
                // closed before conn was reassigned.
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open) conn.Close();
                    conn = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Creates a folder.data file in the given directory
        /// </summary>
        /// <param name="destinationPath">The directory in which the API will create a folder.data file</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool CreateFolderXml(string destinationPath)
        {
            // Same folder connection and folder.data generation as the end of CreateDatabase, but
            // using cs exactly as it stands, including whatever catalog the last operation set.
            int lConnectionID = -1;
            bool ret = false;
            ZALRINEXSqlUtils zalrinexSQlUtils = new ZALRINEXSqlUtils();
            try
            {
                BrideVio folder = new BrideVio();
                folder.TypeOfConnection = "SQL";
                folder.HandleStart = 700000;
                (folder.database as Sql.SqlDatabase).sqlServerAddress = cs.DataSource;
                folder.Connect26(zalrinexSQlUtils.Connect26CombineParam(cs.ConnectionString, destinationPath), 0, ref lConnectionID);
                var connection = (folder.database as Sql.SqlDatabase).sqlClass.mySqlConnection;

                if (FolderXml.CreateFolderXml(Path.Combine(destinationPath, "folder.data"), cs.ConnectionString, folder, lConnectionID, true))
                {
                    ret = true;
                }
                else
                {
                    mLastErrorMessage = "cannot generate folder.data into path: " + destinationPath;
                }
                folder.CloseAllTables();
            }
            catch (Exception)
            {
            }
            // Exceptions are swallowed, so a false result may come back without any error message.
            return ret;
        }

        #endregion

        /// <summary>
        /// Archive a obdalin year
        /// </summary>
        ///	<param name="databaseSource">The source database</param>
        /// <param name="databaseArchiv">The destination database</param>
        /// <param name="bookYear">The book year to archive</param>
        [PreserveSig]
        public bool ArchivBookyear(string databaseSource, string databaseArchiv, string pathArchiv, string bookYear)
        {
            SqlConnection conn = null;
            SqlDatabase connectionDatabase = null;
            bool ret = false;
            ZALRINEXSqlUtils zalrinexSQlUtils = new ZALRINEXSqlUtils();
            int lConnectionID = 0;

            // Both database names get the serial suffix, e.g. ACME and ACME_ARCH with serial 1234
            // become ACME_1234 and ACME_ARCH_1234.
            if (!string.IsNullOrEmpty(_serialNumber))
            {
                databaseSource = databaseSource + "_" + _serialNumber;
                databaseArchiv = databaseArchiv + "_" + _serialNumber;
            }
            try
            {
                //Transform bookyear to char bookyear
                string bookYearReal, bookyearChar;
                // Book years of 10 and above become a letter while the DBK table keeps the digits:
                // 12 gives C and DBK_12. Lower values keep their text and are zero-padded for the
                // table: 3 gives 3 and DBK_03. Non-numeric text parses as 0 and goes to the second
                // branch unchanged.
                int.TryParse(bookYear, out int retBookyear);
                if (retBookyear >= 10)
                {
                    // Letters count from A at 10, so 10 gives A and 11 gives B; values from 36
                    // upward run past Z into other characters.
                    char d = (char)((byte)'A' + (byte)(retBookyear - 10));
                    bookyearChar = d + "";
                    bookYearReal = bookYear;
                }
                else
                {
                    bookyearChar = bookYear;
                    bookYearReal = "0" + bookYear;
                }

                //first open connection on master database
                cs.InitialCatalog = databaseSource;
                // The connection opens on the source database, while the copy itself runs through
                // CopyTable in ObdalinClassicDB, which receives both database names.
                conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                // Fixed set of tables to archive; only the DBK_ name depends on the book year.
                // Tables missing from the source are skipped by the OBJECT_ID test in each
                // generated batch.
                List<string> tables = new List<string>() { "ACF", "CSF", "ACT", "CODEVAT", "CODEVAT_2009", "COUNTRY", "ZIPCODE", "TABLE", "CURRENCY", "DBK_" + bookYearReal, "DIC", "DICTREE", "CODENAE", "BPAYBENEF",
                                                           "LUXTREE", "CARS", "COT", "MSODA", "MSODAANA", "MEFFFSOC", "ALTACF", "ALTREF", "TABSETPR", "TABSETPR2", "MEMO", "LOGBOOK", "PARAM" };

                foreach (var table in tables)
                {
                    string sqlCmd = "";
                    // Escaping happens twice: closing brackets are doubled for the bracketed
                    // identifier, then quotes are doubled because the name is embedded in a string
                    // literal for OBJECT_ID.
                    string sourceObjectName = $"[{EscapeSqlIdentifier(databaseSource)}].[dbo].[{EscapeSqlIdentifier(table)}]";
                    string sourceObjectLiteral = EscapeSqlLiteral(sourceObjectName);
                    string sourceLiteral = EscapeSqlLiteral(databaseSource);
                    string archivLiteral = EscapeSqlLiteral(databaseArchiv);
                    string tableLiteral = EscapeSqlLiteral(table);

                    // COT is copied with an empty book year; every other table is copied with the
                    // computed book-year character.
                    if (table == "COT")
                    {
                        sqlCmd = $"IF OBJECT_ID('{sourceObjectLiteral}') IS NOT NULL " +
                            $"BEGIN " +
                            $"Exec [ObdalinClassicDB].[dbo].[CopyTable] " +
                            $"@dbsource = '{sourceLiteral}', @dbdest = '{archivLiteral}', @table = '{tableLiteral}', @bookyear = '' " +
                            $"END";
                    }
                    else
                    {
                        sqlCmd = $"IF OBJECT_ID('{sourceObjectLiteral}') IS NOT NULL " +
                            $"BEGIN " +
                            $"Exec [ObdalinClassicDB].[dbo].[CopyTable] " +
                            $"@dbsource = '{sourceLiteral}', @dbdest = '{archivLiteral}', @table = '{tableLiteral}', @bookyear = '{EscapeSqlLiteral(bookyearChar)}' " +
                            $"END";
                    }


                    // The command timeout is derived from the source row count; if counting
                    // throws, the timeout stays null and is passed as such.
                    int? iSqlTimeout = null;
                    try
                    { iSqlTimeout = Obdalin.Database.Class.SQL.SQLTools.computeTimeOut(new SqlCommand($"SELECT count(*) FROM {sourceObjectName}", conn).ExecuteScalar().ToString(), conn); }
                    catch (Exception)
                    { }

                    // The boolean result is ignored; only an exception ends the loop early.
                    SQLTools.SqlExecuteNonQuery(sqlCmd, conn, null, out _, true, iSqlTimeout);

                    // After PARAM is copied, the connection switches to the archive database to
                    // create PARAM_VIEW and then its indexes, which require the view to exist, and
                    // afterwards switches back to the source.
                    if (table.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        string tmpDbName = conn.Database;
                        conn.ChangeDatabase(databaseArchiv);

                        sqlCmd = getParamViewCreationQuery();
                        SQLTools.SqlExecuteNonQuery(sqlCmd, conn, null, out _, true);

                        sqlCmd = getParamIndexCreationQuery();
                        SQLTools.SqlExecuteNonQuery(sqlCmd, conn, null, out _, true);

                        conn.ChangeDatabase(tmpDbName);
                    }
                }

                if (lConnectionID != 0)
                {
                    connectionDatabase.Disconnect(lConnectionID);
                }

                // true is returned once the loop finishes without an exception, whatever the
                // individual copy results were.
                ret = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open) conn.Close();
                    conn = null;
                }
            }
            return ret;
        }


        /// <summary>
        /// Method that delete table contained in "mBackupTableName" and then clear the list
        /// </summary>
        /// <returns> True if it succeed, false otherwise </returns>
        [PreserveSig]
        public bool deleteBackupTables()
        {
            // A null or empty list is a no-op that reports success.
            if (mBackupTableName != null && mBackupTableName.Count() > 0)
            {
                foreach (string str in mBackupTableName)
                {
                    try
                    {
                        // Missing files are skipped. The first deletion failure stops the loop and
                        // leaves the list intact, so a retry attempts every path again.
                        if (System.IO.File.Exists(str))
                        {
                            System.IO.File.Delete(str);
                        }
                    }
                    catch (Exception ex)
                    {
                        mLastErrorMessage = ex.Message.ToString();
                        return false;
                    }
                }
                // Only the first registered path decides whether the backup subdirectory is
                // removed. Directory.Delete without recursion throws if anything is left inside,
                // which turns the call into a failure.
                if (mBackupTableName.ElementAt(0).Contains(backupSubDirectoryName))
                {
                    try
                    {
                        string dir = Path.GetDirectoryName(mBackupTableName.ElementAt(0));
                        if (System.IO.Directory.Exists(dir))
                        {
                            System.IO.Directory.Delete(dir);
                        }
                    }
                    catch (Exception ex)
                    {
                        mLastErrorMessage = ex.Message.ToString();
                        return false;
                    }
                }
                mBackupTableName.Clear();
            }
            return true;
        }

        /// <summary>
        /// Method that execute a BCP command in the local bcp directory
        /// </summary>
        /// <param name="bcpCommand">The bcp command</param>
        /// <param name="numberRowsCopied">Return number of rows copied</param>
        /// <returns>Return true when success</returns>
        private bool executeBCPcmd(string bcpCommand, ref double numberRowsCopied)
        {
            int startPos = 0;
            bool result = true;
            // Line breaks inside the composed command, such as those in the multi-line structure
            // query, are removed so bcp receives a single argument string.
            bcpCommand = bcpCommand.Replace("\r\n", "");
            // bcp.exe is resolved next to this assembly under Utility\SQL\bcp, the same location
            // CanBackupDataBase checks.
            var exeBCP = System.IO.Path.Combine(new string[]{ 
            System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Utility", "SQL", "bcp", "bcp.exe"});

            System.Diagnostics.Process process = new System.Diagnostics.Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = exeBCP,
                    Arguments = bcpCommand,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();

            // ReadToEnd blocks until bcp closes its output, so the whole report is parsed at once.
            string line = process.StandardOutput.ReadToEnd();
            startPos = line.IndexOf("rows copied");

            //last char is character after last char of copied rows number
            //1000 rows copied will return 5 as startPos, so start test at 4
            //this is done only when startPost !=-1
            try
            {
                string nbrowsString = "";
                // Walks backwards from the character before "rows copied" to the start of that
                // line, collecting the count in reverse. For output \n1000 rows copied. startPos
                // is 6 and the characters collected are " 0001", which trim and reverse to 1000.
                // The loop does not run when startPos is -1.
                for (int i = startPos - 1; startPos > 1 && (line[i] != '\r' && line[i] != '\n'); i--)
                {
                    nbrowsString += line[i];
                }
                nbrowsString = nbrowsString.Trim();
                if (!string.IsNullOrEmpty(nbrowsString))
                {
                    char[] chars = nbrowsString.ToCharArray();
                    Array.Reverse(chars);
                    nbrowsString = new string(chars);
                    // Any exception while reading or converting the count is swallowed, leaving
                    // numberRowsCopied at the caller's value, usually -1.
                    numberRowsCopied = Convert.ToDouble(nbrowsString);
                }
            }
            catch (Exception)
            {

            }
            // An output line counts as a failure when it contains "Error " but mentions neither
            // NativeError nor Warning, all compared ignoring case; the first such line becomes
            // mLastErrorMessage.
            if (!string.IsNullOrEmpty(line))
            {
                foreach (string subline in line.Split("\r\n"))
                {
                    if (subline.IndexOf("NativeError", StringComparison.InvariantCultureIgnoreCase) == -1 &&
                        subline.IndexOf("Warning", StringComparison.InvariantCultureIgnoreCase) == -1 &&
                        subline.IndexOf("Error ", StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        result = false;
                        mLastErrorMessage = subline;
                        break;
                    }
                }
                return result;
            }
            // Empty standard output is treated as failure without setting a message.
            return false;
        }

        /// <summary>
        /// Escapes a value used inside a SQL string literal
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes, so O'Brien becomes O''Brien; null passes through as null.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Escapes a value used inside a bracketed SQL identifier
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            // Doubles closing brackets, so a]b becomes a]]b, which SQL Server reads back as a]b
            // inside [ ].
            return value?.Replace("]", "]]");
        }

        /// <summary>
        /// Backups a database
        /// </summary>
        /// <param name="databaseName">The name of the database to backup</param>
        /// <param name="outputDirectory">The directory in which the backup file will be stored</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool BackupDataBase(string databaseName, string outputDirectory)
        {
            // The registry of produced files is created lazily and keeps entries from earlier
            // backups until deleteBackupTables clears it.
            if (mBackupTableName == null)
            {
                mBackupTableName = new List<string>();
            }
            bool ret = true;
            try
            {
                // A trailing backslash is added because file paths below are built by plain
                // concatenation.
                if (!outputDirectory.EndsWith("\\")) outputDirectory += "\\";
                cs.InitialCatalog = "master";
                var conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                // Before exporting, ObdalinClassicDB procedures unlock records held by inactive
                // sessions and clean temporary views and tables in the folder database
                // name_serial.
                SQLTools.SqlExecuteNonQuery($@"DECLARE @database varchar(max) = '{EscapeSqlLiteral(databaseName + "_" + _serialNumber)}'
                                    exec ObdalinClassicDB.dbo.UnlockRecordsForInactiveSession @database
                                    exec ObdalinClassicDB.dbo.CleanAllTemporaryViews @database
                                    exec ObdalinClassicDB.dbo.CleanAllTemporaryTables @database
                                    exec ObdalinClassicDB.dbo.CleanAllTables @database", conn);

                // Only base tables are listed. LOCKRECORD is skipped, and each remaining table
                // goes through BackupTableForZALRINEXBackupZip, stopping at the first failure.
                SqlCommand cmdQuery = new SqlCommand("SELECT TABLE_NAME " +
                        "FROM [" + EscapeSqlIdentifier(databaseName + "_" + _serialNumber) + "].INFORMATION_SCHEMA.TABLES " +
                        "WHERE TABLE_TYPE = 'BASE TABLE'", conn);

                using (SqlDataReader reader = cmdQuery.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader["TABLE_NAME"].ToString().Equals("LOCKRECORD", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!BackupTableForZALRINEXBackupZip(databaseName, reader["TABLE_NAME"].ToString(), outputDirectory))
                            {
                                ret = false;
                                break;
                            }
                        }
                    }
                    // Returns the loop's result; for a failing table, BackupTable has already set
                    // the message.
                    return ret;
                }
            }
            catch (Exception ex)
            {
                mLastErrorMessage = ex.Message.ToString();
            }

            // Reached only after an exception.
            return false;
        }

        /// <summary>
        /// Lists the folder database's base tables except LOCKRECORD, after running the same
        /// cleanup procedures as BackupDataBase. On error, the names gathered so far are returned
        /// and the message is recorded.
        /// </summary>
        [PreserveSig]
        public string[] GetTableNames(string databaseName)
        {
            List<string> tableNames = new List<string>();
            try
            {
                cs.InitialCatalog = "master";
                var conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                SQLTools.SqlExecuteNonQuery($@"DECLARE @database varchar(max) = '{EscapeSqlLiteral(databaseName + "_" + _serialNumber)}'
                                    exec ObdalinClassicDB.dbo.UnlockRecordsForInactiveSession @database
                                    exec ObdalinClassicDB.dbo.CleanAllTemporaryViews @database
                                    exec ObdalinClassicDB.dbo.CleanAllTemporaryTables @database
                                    exec ObdalinClassicDB.dbo.CleanAllTables @database", conn);


                SqlCommand cmdQuery = new SqlCommand("SELECT TABLE_NAME " +
                        "FROM [" + EscapeSqlIdentifier(databaseName + "_" + _serialNumber) + "].INFORMATION_SCHEMA.TABLES " +
                        "WHERE TABLE_TYPE = 'BASE TABLE'", conn);

                using (SqlDataReader reader = cmdQuery.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader["TABLE_NAME"].ToString().Equals("LOCKRECORD", StringComparison.InvariantCultureIgnoreCase))
                        {
                            tableNames.Add(reader["TABLE_NAME"].ToString());
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                mLastErrorMessage = ex.Message.ToString();
            }
            return tableNames.ToArray();
        }

        /// <summary>
        /// Get the list of supported files in path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [PreserveSig]
        public string[] GetFilesToRestore(string path)
        {
            List<string> supportedFormat;
            try
            {
                // Only .csv files directly inside WB_SQL-DATA qualify, with structure files
                // excluded and extensions compared ignoring case. A missing directory throws, and
                // the method then returns null with the message set.
                supportedFormat = new List<string>() { exportedExtension };
                path = Path.Combine(path, backupSubDirectoryName);
                return Directory.EnumerateFiles(path, "*.*", SearchOption.TopDirectoryOnly)
                                            .Where(s => (supportedFormat.Contains(Path.GetExtension(s).TrimStart('.').ToLowerInvariant()) && !s.EndsWith(strucFileSuffixe + "." + exportedExtension, StringComparison.InvariantCultureIgnoreCase))).ToArray();
            }
            catch (Exception ex)
            {
                mLastErrorMessage = ex.Message.ToString();
            }
            return null;
        }

        /// <summary>
        /// Backups a table
        /// </summary>
        /// <param name="databaseName">The name of the database that contains the backed up table</param>
        /// <param name="tableName">The name of the table to backup</param>
        /// <param name="outputDirectory">The directory where the backup file will be stored</param>
        /// <param name="outputFileName">The final file name to which the backup is appended</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool BackupTableWithAppend(string databaseName, string tableName, string outputDirectory, string outputFileName)
        {
            //this method has been created to manage the case when we need to backup zip catalog files in one file
            //thus we do the backup in a temporary file then do a append copy to the final catalog file name then delete temporary file

            if (!outputDirectory.EndsWith("\\")) outputDirectory += "\\";

            // Any other extension is replaced by csv, e.g. catalog.zip becomes catalog.csv; this
            // rewrite also drops any directory part of outputFileName.
            if (!string.IsNullOrEmpty(outputFileName) && !Path.GetExtension(outputFileName).Equals(exportedExtension, StringComparison.InvariantCultureIgnoreCase))
                outputFileName = Path.GetFileNameWithoutExtension(outputFileName) + "." + exportedExtension;

            bool ret;
            string tmpOutputFileName = outputFileName;
            // When the target already exists, the table is exported to a name carrying the current
            // timestamp and then appended byte for byte to the existing file, so several tables
            // accumulate in one file.
            if (System.IO.File.Exists(outputDirectory + tmpOutputFileName))
            {
                tmpOutputFileName = Path.GetFileNameWithoutExtension(tmpOutputFileName) + ((DateTime.Now).ToString("yyyy_MM_dd_h_mm_tt")) + "." + exportedExtension;
            }
            //backup table in temporary file
            ret = BackupTable(databaseName, tableName, outputDirectory, tmpOutputFileName, false);
            //append temporary files to final zip file

            if (!tmpOutputFileName.Equals(outputFileName, StringComparison.InvariantCultureIgnoreCase))
            {
                using (Stream source = File.OpenRead(outputDirectory + tmpOutputFileName))
                {
                    using (Stream destination = new FileStream(outputDirectory + outputFileName, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        source.CopyTo(destination);
                    }
                }
                // The temporary export is deleted here even though BackupTable registered it;
                // deleteBackupTables checks existence first and skips it.
                File.Delete(outputDirectory + tmpOutputFileName);
            }
            return ret;
        }

        /// <summary>
        /// Backups a table
        /// </summary>
        /// <param name="databaseName">The name of the database that contains the backed up table</param>
        /// <param name="tableName">The name of the table to backup</param>
        /// <param name="outputDirectory">The directory where the backup file will be stored</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool BackupTableForZALRINEXBackupZip(string databaseName, string tableName, string outputDirectory)
        {
            // Exports into the WB_SQL-DATA subdirectory with structure and format files, under the
            // default name database_table.csv.
            outputDirectory = Path.Combine(outputDirectory, backupSubDirectoryName);
            return BackupTable(databaseName, tableName, outputDirectory, "", true);
        }


        /// <summary>
        /// Backups a table
        /// </summary>
        /// <param name="databaseName">The name of the database that contains the backed up table</param>
        /// <param name="tableName">The name of the table to backup</param>
        /// <param name="outputDirectory">The directory where the backup file will be stored</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool BackupTableForViewZip(string databaseName, string tableName, string outputDirectory)
        {
            // Switches the shared bcp switches to character mode (-c) before exporting; the field
            // keeps this value for later backups on this instance.
            bcpParametersFormat = @" -c -r ""0x0a"" -t ""0x09""";
            outputDirectory = Path.Combine(outputDirectory, backupSubDirectoryName);
            return BackupTable(databaseName, tableName, outputDirectory, "", true);
        }

        /// <summary>
        /// Backups a table
        /// </summary>
        /// <param name="databaseName">The name of the database that contains the backed up table</param>
        /// <param name="tableName">The name of the table to backup</param>
        /// <param name="outputDirectory">The directory where the backup file will be stored</param>
        /// <param name="outputFileName">The file name, will be used if not empty</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool BackupTable(string databaseName, string tableName, string outputDirectory, string outputFileName, bool createStructTableFile)
        {
            // dbTableName is used in file names and tableName in SQL; the two diverge for
            // temporary tables and names containing backslashes.
            string dbTableName = tableName;
            int indexPos = -1;
            bool specialTempTable = false;

            // -1 means bcp has reported no row count.
            double numberRowsCopied = -1;

            try
            {
                if (mBackupTableName == null)
                {
                    mBackupTableName = new List<string>();
                }

                if (!string.IsNullOrEmpty(outputFileName) && !Path.GetExtension(outputFileName).Equals(exportedExtension, StringComparison.InvariantCultureIgnoreCase))
                    outputFileName = Path.GetFileNameWithoutExtension(outputFileName) + "." + exportedExtension;

                if (!outputDirectory.EndsWith("\\")) outputDirectory += "\\";

                //ensure directory esists
                if (!Directory.Exists(outputDirectory))
                {
                    try
                    {
                        // A missing output directory is created together with any missing parent
                        // directories.
                        Directory.CreateDirectory(outputDirectory);
                    }
                    catch (Exception ex)
                    {
                        mLastErrorMessage = "Error while backing up table " + tableName + " (" + ex.Message.ToString() + ")";
                        return false;
                    }
                }

                //In case of a special temp table, we should compute in the database the real table name such as @tmp@bkyrXXXXX
                if (database != null && SQLTools.IsTempTable(tableName, database) && !tableName.StartsWith("@tmp@"))
                {
                    // Temporary tables are resolved to their SQL object name through the database
                    // helpers; a name already starting with @tmp@ is taken as resolved.
                    tableName = SQLTools.GetCleanTableName(tableName, database);
                    tableName = SQLTools.GetSqlObjTempName(tableName, database);
                    dbTableName = tableName;

                    // if we have a path, strip it off
                    indexPos = dbTableName.LastIndexOf(@"\");
                    // For file naming, only the last path segment is kept, e.g. C:\tmp\@tmp@X
                    // becomes @tmp@X.
                    if (indexPos != -1)
                    {
                        dbTableName = dbTableName.Substring(indexPos + 1);
                    }

                    database.TableExists(dbTableName + ".dbf");
                    specialTempTable = true;
                }

                // Remaining backslashes become underscores so the name works as a file name, e.g.
                // SUB\TABLE becomes SUB_TABLE.
                if (dbTableName.LastIndexOf(@"\") != -1)
                {
                    dbTableName = dbTableName.Replace(@"\", "_");
                }

                // Without an explicit name, the file is database_table.csv in the output
                // directory, e.g. ACME_ACF.csv; the database name here carries no serial suffix.
                string fileName = outputDirectory + (string.IsNullOrEmpty(outputFileName) ? databaseName + "_" + dbTableName + "." + exportedExtension : outputFileName);
                string fileNameStruct = "";
                string bcpCmd = "";

                // Registered before the export runs, so deleteBackupTables also removes partial
                // files left by a failed export.
                mBackupTableName.Add(fileName);

                //Structure generation
                string structureFields = "";
                if (createStructTableFile)
                {
                    mBackupTableName.Add(outputDirectory + databaseName + "_" + dbTableName + strucFileSuffixe + "." + exportedExtension);
                    // Builds the quoted IN list of excluded types, e.g. 'vector'.
                    string notIn = string.Join(",", columnTypeToExclude.Select(v => "'" + v + "'"));
                    // Produces one row per column from the folder database's
                    // Obdalin_Table_Columns_View, in column_id order, skipping WB_ fields and
                    // excluded types. Each row also carries the table name and the table's row
                    // count, which restore reads back as fields 17 and 18.
                    string getStructQuery = $@"SELECT fieldname,  column_id, fieldlength, DATA_TYPE, fielddec, fieldprec, is_nullable,  is_identity,
                                    is_computed,  default_value, compute_definition, ADS_COMPOUND, CAST(ADS_CONDITION as nvarchar(max)) as ADS_CONDITION,  ADS_CUSTOM,
                                    ADS_DESCENDING,
                                    CAST(ADS_EXPRESSION as nvarchar(max)) as ADS_EXPRESSION,
                                    ADS_UNIQUE, tablename, (SELECT count(*) FROM [{databaseName + "_" + _serialNumber}].[dbo].[{tableName}])
                                FROM [{databaseName + "_" + _serialNumber}].[dbo].[Obdalin_Table_Columns_View] 
                                WHERE tablename = '{tableName}' AND NOT fieldname LIKE 'WB[_]%' AND DATA_TYPE NOT IN({notIn})
                                ORDER BY column_id";

                    // Structure rows are written in character mode, whose tab field terminator
                    // matches the fieldSeparator used when reading them back.
                    bcpCmd = "\"" + getStructQuery + "\"" + " queryout " + "\"" + outputDirectory + databaseName + "_" + dbTableName + strucFileSuffixe + "." + exportedExtension + "\" -S \"" + cs.DataSource + "\" -c";

                    if (cs.IntegratedSecurity)
                    {
                        bcpCmd += " -T";
                    }
                    else
                    {
                        bcpCmd += " -U\"" + cs.UserID + "\" -P\"" + cs.Password + "\"";
                    }
                    // -l sets the bcp login timeout in seconds.
                    bcpCmd += " -l 300";

                    if (executeBCPcmd(bcpCmd, ref numberRowsCopied))
                    {
                        // The format file database_table.fmt is generated from the live table with
                        // the current switches, then edited below to match the subset of columns
                        // actually exported.
                        fileNameStruct = outputDirectory + databaseName + "_" + dbTableName + "." + formatFileExtension; ;
                        mBackupTableName.Add(fileNameStruct);


                        // format nul writes a format file describing the table without copying any
                        // data.
                        bcpCmd = @"""[" + databaseName + "_" + _serialNumber + "].[dbo].[" + tableName + "]" + @""" format nul" + @" -f """ + fileNameStruct + @"""" +
                       @" " + bcpParametersFormat;

                        bcpCmd += "  -S \"" + cs.DataSource + "\" ";

                        if (cs.IntegratedSecurity)
                        {
                            bcpCmd += " -T";
                        }
                        else
                        {
                            bcpCmd += " -U\"" + cs.UserID + "\" -P\"" + cs.Password + "\"";
                        }
                        bcpCmd += " -l 300";

                        executeBCPcmd(bcpCmd, ref numberRowsCopied);

                        List<string> lDbkNotExist = new List<string>();
                        using (FileStream fsSource = File.OpenRead(outputDirectory + databaseName + "_" + dbTableName + strucFileSuffixe + "." + exportedExtension))
                        using (StreamReader sr1 = new StreamReader(fsSource, Encoding.UTF8, true, 128))
                        {
                            string line;
                            while ((line = sr1.ReadLine()) != null)
                            {
                                // Fields follow the query's column order: 0 is the name and 8 is
                                // is_computed, so a row for a computed column with 1 in field 8 is
                                // excluded from the export.
                                string[] column = line.Split(fieldSeparator);

                                //for computed column as dbk will not be present, we will create the column
                                // and exclude it from the structure phase
                                if (column[8].Equals("1") || column[0].StartsWith("@tmp@", StringComparison.InvariantCultureIgnoreCase) || (column[0].Length > 3 && (column[0].EndsWith("IDX"))))
                                {
                                    // Computed columns, @tmp@ columns and names longer than three
                                    // characters ending in IDX are left out of the data, and their
                                    // names are remembered so their format-file lines can be
                                    // removed.
                                    lDbkNotExist.Add(column[0]);
                                    continue;
                                }

                                #region Structure file generation
                                if (!string.IsNullOrEmpty(structureFields)) structureFields += ", ";
                                // Kept columns are bracketed and comma-joined, e.g. [TYPE],
                                // [NUMBER].
                                structureFields += "[" + column[0] + "]";
                                #endregion
                            }
                        }

                        //Add WB_COMMON_FIELDS TO structure
                        if (!string.IsNullOrEmpty(structureFields)) structureFields += ", ";
                        // The three WB_ columns are filtered out of the structure rows but always
                        // exported, placed last.
                        structureFields += "[WB_HASH], [WB_DELETED], [WB_RECNO]";

                        //delete dbk in sql file for autocol columns
                        //and fix number of column issue
                        File.Move(fileNameStruct, fileNameStruct + ".tmp");
                        using (FileStream fsSource = File.OpenRead(fileNameStruct + ".tmp"))
                        using (StreamReader sr1 = new StreamReader(fsSource, Encoding.UTF8, true, 128))
                        using (FileStream fsDest = File.OpenWrite(fileNameStruct))
                        using (StreamWriter sw1 = new StreamWriter(fsDest))
                        {
                            string line;
                            int linenumber = 1;
                            int colNumber = -1;

                            while ((line = sr1.ReadLine()) != null)
                            {
                                // Example: a count of 12 with two excluded columns becomes 10.
                                if (linenumber == 2)
                                {
                                    //fix number of column issue
                                    colNumber = Convert.ToInt32(line) - lDbkNotExist.Count;
                                    line = string.Format("{0}", colNumber);
                                }

                                // Column lines start with their field number. The line whose
                                // number equals the reduced count has its literal \t terminator
                                // replaced by \n, so that field ends each row.
                                var posOfFirstSeparator = line.IndexOf(" ");
                                if (posOfFirstSeparator != -1 && Convert.ToInt32(line.Substring(0, posOfFirstSeparator)) == colNumber)
                                {
                                    line = line.Replace(@"\t", @"\n");
                                }

                                linenumber++;

                                if (lDbkNotExist.Count > 0)
                                {
                                    // A line is written only when no excluded name occurs anywhere
                                    // in it.
                                    if (string.IsNullOrEmpty(lDbkNotExist.Find(x => !(line.IndexOf(x) == -1)))) sw1.WriteLine(line);
                                }
                                else
                                {
                                    sw1.WriteLine(line);
                                }
                            }
                        }
                        File.Delete(fileNameStruct + ".tmp");
                    }
                    else
                    {
                        // The bcp error already stored is wrapped with the table name.
                        mLastErrorMessage = "Error while backing up table " + tableName + " (" + mLastErrorMessage + ")";
                        return false;
                    }
                }

                string usedFields = "";
                if (createStructTableFile)
                {
                    // With a structure file, the data is selected column by column in
                    // structureFields order and written through the edited format file, so the
                    // field layout comes from that file rather than from bcpParametersFormat.
                    usedFields = $@"""SELECT {structureFields} FROM [{databaseName + "_" + _serialNumber}].[dbo].[{tableName}]"" queryout ""{fileName}"" -f ""{fileNameStruct}"" -S {cs.DataSource} -d {databaseName + "_" + _serialNumber}";

                    bcpCmd = usedFields;
                    bcpCmd += " -S \"" + cs.DataSource + "\" ";
                }
                else
                {
                    if (specialTempTable)
                    {
                        // Temporary tables are exported with SELECT * queryout on the resolved
                        // bracketed name; other tables use bcp out on dbo.name in the folder
                        // database.
                        bcpCmd = $"\"SELECT * FROM [{databaseName + "_" + _serialNumber}].[dbo].[{tableName}]\" queryout \"{fileName}\"";
                    }
                    else
                    {
                        bcpCmd = "dbo." + tableName + " out " + "\"" + fileName + "\" -d " + databaseName + "_" + _serialNumber;
                    }
                    // -q turns on quoted identifiers for the bcp session.
                    bcpCmd += " -q ";

                    bcpCmd += " -S \"" + cs.DataSource + "\" " + bcpParametersFormat;
                }

                if (cs.IntegratedSecurity)
                {
                    bcpCmd += " -T";
                }
                else
                {
                    bcpCmd += " -U\"" + cs.UserID + "\" -P\"" + cs.Password + "\"";
                }
                bcpCmd += " -l 300";

                // The parsed row count is not compared here; success depends only on the text of
                // bcp's output.
                if (executeBCPcmd(bcpCmd, ref numberRowsCopied))
                {
                    return true;
                }
                else
                {
                    mLastErrorMessage = "Error while backing up table " + tableName + " (" + mLastErrorMessage + ")";
                    return false;
                }

            }
            catch (Exception)
            {
            }
            // Exceptions inside the try leave mLastErrorMessage untouched and yield false.
            return false;
        }

        /// <summary>
        /// Restores all database tables from data contained in the given directory
        /// </summary>
        /// <param name="databaseDest">The database to restore</param>
        /// <param name="path">Directory of restoration data</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool RestoreDataBase(string databaseDest, string path)
        {
            bool ret = false;
            try
            {
                List<string> supportedFormat = new List<string>() { exportedExtension };
                // Unlike GetFilesToRestore, this searches every subdirectory of path, though it
                // still skips structure files.
                IEnumerable<string> csvFiles = Directory.EnumerateFiles(path, "*.*", SearchOption.AllDirectories)
                                 .Where(s => (supportedFormat.Contains(Path.GetExtension(s).TrimStart('.').ToLowerInvariant()) && !s.EndsWith(strucFileSuffixe + "." + exportedExtension, StringComparison.InvariantCultureIgnoreCase)));

                foreach (string file in csvFiles)
                {
                    // Stops at the first table that fails. Tables restored before it stay
                    // restored, and RestoreTable has already deleted their files.
                    if (!RestoreTable(databaseDest, file, path))
                    {
                        return false;
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                mLastErrorMessage = ex.Message.ToString();
                return false;
            }
            return ret;
        }

        /// <summary>
        /// Checks that the SQL bulk copy utility needed for backups is available
        /// </summary>
        /// <returns>True if the utility is present, false otherwise</returns>
        [PreserveSig]
        public bool CanBackupDataBase()
        {
            // Checks the same bcp.exe location that executeBCPcmd starts.
            if (!File.Exists(Path.Combine(new string[] {Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Utility", "SQL", "bcp", "bcp.exe"})))
            {
                mLastErrorMessage = "Missing SQL utility";
                return false;
            }
            return true;
        }


        /// <summary>
        /// Restore a table
        /// </summary>
        /// <param name="databaseDest">the database name where the table will be restored</param>
        /// <param name="filePath">The physical file to resstore</param>
        /// <param name="path">the path where the file is</param>
        /// <returns>true if copy was successful</returns>
        [PreserveSig]
        public bool RestoreTable(string databaseDest, string filePath, string path)
        {
            // A .fmt file with the data file's base name selects the format-file restore, e.g.
            // ACME_ACF.csv pairs with ACME_ACF.fmt. Otherwise this legacy path rebuilds the table
            // from the structure file alone.
            string formatFile = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath) + "." + formatFileExtension);
            if (File.Exists(formatFile))
            {
                return RestoreTableWithFormatFile(databaseDest, filePath, path, formatFile);
            }

            // The shared bcp switches are set to the legacy native format and stay that way for
            // later calls on this instance.
            bcpParametersFormat = bcpParametersFormatOld;
            double numberRowsCopied = -1;

            string fields = "", newTable = "", strucFile, strruference = "";
            // The structure file sits next to the data file, e.g. ACME_ACF.csv has
            // ACME_ACF_STRUCT.csv.
            strucFile = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath) + strucFileSuffixe + Path.GetExtension(filePath));
            double rowCount = -1;
            string tableName = "";
            // Restores into name_serial. The connection is opened before the structure file is
            // checked and is closed on each return below.
            databaseDest = databaseDest + "_" + _serialNumber;
            cs.InitialCatalog = databaseDest;
            SqlConnection conn = new SqlConnection(cs.ConnectionString);
            conn.Open();
            conn.ChangeDatabase(databaseDest);
            if (File.Exists(strucFile))
            {
                List<string> lDbkNotExist = new List<string>();
                using (System.IO.FileStream fsSource = File.OpenRead(strucFile))
                using (StreamReader sr1 = new StreamReader(fsSource, Encoding.UTF8, true, 128))
                {
                    string structLine;
                    while ((structLine = sr1.ReadLine()) != null)
                    {
                        String[] column = structLine.Split(fieldSeparator);

                        // Table name and row count come from the first row long enough to hold
                        // fields 17 and 18. A count that fails to parse stays -1, which disables
                        // the final comparison.
                        if (string.IsNullOrEmpty(tableName) && column.Length > 17)
                        {
                            tableName = column[17];
                        }

                        if (rowCount == -1 && 18 < column.Length)
                        {
                            try
                            {
                                rowCount = Convert.ToDouble(column[18]);
                            }
                            catch (Exception)
                            {

                            }
                        }

                        // An is_computed value of 0 marks a stored column, which becomes a column
                        // definition. Any other value becomes a persisted computed column with its
                        // own index and ADS extended properties.
                        if (column[8].Equals("0"))
                        {
                            if (fields.Length > 0) fields = fields + ", ";
                            fields = fields + "[" + column[0] + "]";
                            switch (column[3])
                            {
                                case "varchar":
                                case "nvarchar":
                                case "char":
                                    // Character types take their length from field 2, e.g. varchar
                                    // with length 40 gives varchar(40).
                                    fields = fields + " " + column[3] + "(" + column[2] + ")";
                                    break;
                                case "numeric":
                                    // numeric takes precision from field 5 and scale from field 4,
                                    // e.g. 12 and 2 give numeric(12,2).
                                    fields = fields + " " + column[3] + "(" + column[5] + "," + column[4] + ")";
                                    break;
                                case "varbinary":
                                    fields = fields + " " + column[3] + "(max)";
                                    break;
                                default:
                                    fields = fields + " " + column[3];
                                    break;
                            }
                            if (!string.IsNullOrEmpty(column[9]))
                            {
                                // The stored default text is inserted as-is after DEFAULT.
                                fields = fields + " DEFAULT " + column[9];
                            }
                        }
                        else
                        {
                            // The computed definition from field 10 is added after the table
                            // exists. Its bracketed name is kept so its index can be disabled
                            // before the load and rebuilt after it.
                            strruference += "ALTER TABLE [" + tableName + "] ADD [" + column[0] + "] AS " + column[10] + " PERSISTED;";

                            strruference += "CREATE INDEX [" + column[0] + "] ON dbo.[" + tableName + "] ([" + column[0] + "]);";

                            lDbkNotExist.Add("[" + column[0] + "]");

                            // ADS_ extended properties carry the index metadata from fields 11 to
                            // 16. FormatindexValue strips NUL characters and doubles quotes for
                            // the expression only.
                            strruference +=
                                @"EXEC sp_addextendedproperty @name='ADS_UNIQUE', @value=" + FormatindexValue(column[16]) + ", @level0type = 'Schema',  @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                            @"EXEC sp_addextendedproperty @name='ADS_CUSTOM', @value=" + FormatindexValue(column[13]) + ",  @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                            @"EXEC sp_addextendedproperty @name='ADS_DESCENDING', @value=" + FormatindexValue(column[14]) + ", @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                            @"EXEC sp_addextendedproperty @name='ADS_COMPOUND', @value=" + FormatindexValue(column[11]) + ", @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                            @"EXEC sp_addextendedproperty @name='ADS_EXPRESSION', @value='" + FormatindexValue(column[15], true) + "', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                            @"EXEC sp_addextendedproperty @name='ADS_CONDITION', @value='" + FormatindexValue(column[12]) + "', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; ";
                        }
                    }
                }
                //tableName is empty when we try to copy a table not in the list
                if (string.IsNullOrEmpty(tableName))
                {
                    // Without a table name in the structure file, the name is the part of the data
                    // file name after the first underscore, e.g. ACME_ACF.csv gives ACF.
                    tableName = Path.GetFileName(filePath); ;
                    tableName = Path.GetFileNameWithoutExtension(tableName);
                    tableName = tableName.Substring(tableName.IndexOf('_') + 1);
                }

                // Any previous sequence and table of that name are dropped, so a restore replaces
                // existing data. WB_HASH, WB_DELETED and WB_RECNO follow the stored columns, with
                // WB_RECNO as primary key.
                newTable = newTable + "DROP SEQUENCE IF EXISTS [" + tableName + "_sequence]; ";
                newTable = newTable + "DROP TABLE IF EXISTS [" + tableName + "]; ";
                newTable = newTable + "CREATE TABLE [" + tableName + "] (" + fields;
                newTable += ", WB_HASH char(64)";
                newTable += ", WB_DELETED BIT";
                newTable += ", WB_RECNO NUMERIC(8), PRIMARY KEY(WB_RECNO)";
                newTable += ");";

                try
                {
                    // Table creation must precede the computed-column batch, which alters the
                    // table.
                    SQLTools.SqlExecuteNonQuery(newTable, conn);
                    if (!string.IsNullOrEmpty(strruference))
                        SQLTools.SqlExecuteNonQuery(strruference, conn);

                    if(tableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // PARAM also needs its schema-bound view and the view's indexes, created
                        // here right after the table.
                        newTable = getParamViewCreationQuery();
                        SQLTools.SqlExecuteNonQuery(newTable, conn);

                        newTable = getParamIndexCreationQuery();
                        SQLTools.SqlExecuteNonQuery(newTable, conn);
                    }

                    //disable constraints and computed indexes during the bulk load
                    if (lDbkNotExist.Count > 0)
                    {
                        // Constraints are disabled and computed-column indexes taken offline for
                        // the bulk load; the indexes are rebuilt after it.
                        newTable = $"ALTER TABLE [{databaseDest}].[dbo].[{tableName}] NOCHECK CONSTRAINT ALL;";
                        foreach (var index in lDbkNotExist)
                        {
                            newTable += $"ALTER INDEX {index} ON [{databaseDest}].[dbo].[{tableName}] DISABLE;";
                        }
                        SQLTools.SqlExecuteNonQuery(newTable, conn);
                    }

                    // bcp in loads the data file into dbo.table with the legacy switches; the
                    // structure file's count is checked against bcp's reported count below.
                    string bcpCmd = @"dbo." + tableName + " in" + @" """ + filePath + @"""" +
                                    @" -q -S " + cs.DataSource + " -d " + databaseDest +
                                     bcpParametersFormat;

                    if (cs.IntegratedSecurity)
                    {
                        bcpCmd += " -T";
                    }
                    else
                    {
                        bcpCmd += " -U\"" + cs.UserID + "\" -P\"" + cs.Password + "\"";
                    }
                    bcpCmd += " -l 300";

                    // The boolean result is not tested; the load is judged by the row count
                    // comparison below.
                    executeBCPcmd(bcpCmd, ref numberRowsCopied);

                    if (lDbkNotExist.Count > 0)
                    {
                        foreach (var index in lDbkNotExist)
                        {
                            newTable = $"ALTER INDEX {index} ON [{databaseDest}].dbo.[{tableName}] REBUILD;";
                            SQLTools.SqlExecuteNonQuery(newTable, conn);
                        }
                    }


                    //reset sequence for WB_RECNO number
                    newTable = $@"DECLARE @newseed NUMERIC(8);
		                    SELECT @newseed =  ISNULL(MAX(WB_RECNO),0)+1 FROM [{databaseDest}].dbo.[{tableName}];
                            DECLARE @req NVARCHAR(1000);
		                    SET @req = ' CREATE SEQUENCE [{tableName}_sequence] AS NUMERIC(8,0) START WITH '+cast(@newseed as NVARCHAR)+' INCREMENT BY 1 NO CACHE;'
                            EXEC sp_executesql @req;";
                    // The WB_RECNO sequence starts one past the highest loaded value, e.g. a
                    // maximum of 250 gives 251, and at 1 for an empty table. Dynamic SQL is used
                    // because CREATE SEQUENCE needs a constant START WITH.
                    SQLTools.SqlExecuteNonQuery(newTable, conn);

                    // New rows then take WB_RECNO from the sequence by default, and WITH CHECK
                    // CHECK CONSTRAINT ALL re-enables the constraints and validates existing rows
                    // against them.
                    newTable = $@"ALTER TABLE [{databaseDest}].dbo.[{tableName}] ADD  CONSTRAINT [{tableName}_WB_RECNO_SEQUENCE]  DEFAULT (NEXT VALUE FOR [{tableName}_sequence]) FOR [WB_RECNO];
                            ALTER TABLE [{databaseDest}].dbo.[{tableName}] WITH CHECK CHECK CONSTRAINT ALL;";
                    SQLTools.SqlExecuteNonQuery(newTable, conn);

                    // A mismatch between the expected count and bcp's count fails the restore. The
                    // source files are deleted in either case, so a restore consumes its input.
                    if (rowCount != -1 && rowCount != numberRowsCopied)
                    {
                        mLastErrorMessage = $"{rowCount} rows to copy, {numberRowsCopied} row copied for table {tableName}";
                        conn.Close();
                        System.IO.File.Delete(strucFile);
                        System.IO.File.Delete(filePath);
                        return false;
                    }

                    System.IO.File.Delete(strucFile);
                    System.IO.File.Delete(filePath);
                    conn.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    conn.Close();
                    mLastErrorMessage = ex.Message.ToString();
                    return false;
                }
            }
            else
            {
                // Without a structure file, no table can be built, and the data file is left in
                // place.
                mLastErrorMessage = "No DB file struct";
                conn.Close();
                return false;
            }
        }


        /// <summary>
        /// Restores one table from a data file, its structure file and a bcp format file. Columns
        /// come from the structure file and the load follows the format file; computed and index
        /// columns are added only after the data is loaded.
        /// </summary>
        [PreserveSig]
        public bool RestoreTableWithFormatFile(string databaseDest, string filePath, string path, string formatFile)
        {
            // The local switch string is empty because the format file defines the field layout;
            // it hides the shared field of the same name.
            string bcpParametersFormat = "";
            int? iSqlTimeout = null;
            double numberRowsCopied = -1;

            string fields = "", newTable = "", strucFile;
            List<string> lstIndexQueries = new List<string>();
            strucFile = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath) + strucFileSuffixe + Path.GetExtension(filePath));
            double rowCount = -1;
            string tableName = "";
            databaseDest = databaseDest + "_" + _serialNumber;
            cs.InitialCatalog = databaseDest;
            SqlConnection conn = new SqlConnection(cs.ConnectionString);
            conn.Open();
            conn.ChangeDatabase(databaseDest);
            if (File.Exists(strucFile))
            {
                List<string> lDbkNotExist = new List<string>();
                List<string> lFormatFile = new List<string>();

                // The format file's lines are kept to decide which @tmp@ columns the data actually
                // contains.
                using (System.IO.FileStream fsSource = File.OpenRead(formatFile))
                using (StreamReader sr1 = new StreamReader(fsSource, Encoding.UTF8, true, 128))
                {
                    string structLine;
                    while ((structLine = sr1.ReadLine()) != null)
                    {
                        lFormatFile.Add(structLine);
                    }
                }

                using (System.IO.FileStream fsSource = File.OpenRead(strucFile))
                using (StreamReader sr1 = new StreamReader(fsSource, Encoding.UTF8, true, 128))
                {
                    string structLine;
                    while ((structLine = sr1.ReadLine()) != null)
                    {
                        String[] column = structLine.Split(fieldSeparator);

                        if (string.IsNullOrEmpty(tableName) && column.Length > 17)
                        {
                            tableName = column[17];
                        }

                        if (rowCount == -1 && 18 < column.Length)
                        {
                            try
                            {
                                rowCount = Convert.ToDouble(column[18]);
                            }
                            catch (Exception)
                            {

                            }
                        }

                        //specials case will not be copied.
                        //it will only be created
                        bool isCreatable = true;
                        if (column[0].StartsWith("@tmp@"))
                        {
                            // An @tmp@ column is created only if its name appears in some
                            // format-file line, ignoring case.
                            isCreatable = lFormatFile.Any(v => !string.IsNullOrEmpty(v) && !(v.IndexOf(column[0], StringComparison.InvariantCultureIgnoreCase) < 0));
                        }

                        // Columns of excluded types, such as vector, are not recreated.
                        if (columnTypeToExclude.FirstOrDefault(v => v.Equals(column[3])) != null)
                        {
                            isCreatable = false;
                        }

                        if (isCreatable)
                        {

                            // Computed columns and names ending in IDX become deferred batches
                            // that run after the load, so bcp loads a table holding only the
                            // stored columns.
                            if (column[8].Equals("1") || (column[0].Length > 3 && (column[0].EndsWith("IDX"))))
                            {
                                string ads_strruference;
                                ads_strruference = "ALTER TABLE [" + tableName + "] ADD [" + column[0] + "] AS " + column[10] + " PERSISTED;";

                                ads_strruference += "CREATE INDEX [" + column[0] + "] ON dbo.[" + tableName + "] ([" + column[0] + "]);";

                                lDbkNotExist.Add("[" + column[0] + "]");

                                ads_strruference +=
                                    @"EXEC sp_addextendedproperty @name='ADS_UNIQUE', @value=" + FormatindexValue(column[16]) + ", @level0type = 'Schema',  @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                                @"EXEC sp_addextendedproperty @name='ADS_CUSTOM', @value=" + FormatindexValue(column[13]) + ",  @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                                @"EXEC sp_addextendedproperty @name='ADS_DESCENDING', @value=" + FormatindexValue(column[14]) + ", @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                                @"EXEC sp_addextendedproperty @name='ADS_COMPOUND', @value=" + FormatindexValue(column[11]) + ", @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                                @"EXEC sp_addextendedproperty @name='ADS_EXPRESSION', @value='" + FormatindexValue(column[15], true) + "', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; " +
                                @"EXEC sp_addextendedproperty @name='ADS_CONDITION', @value='" + FormatindexValue(column[12]) + "', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableName + "], @level2type = 'Column', @level2name = [" + column[0] + "]; ";

                                lstIndexQueries.Add(ads_strruference);
                            }
                            else
                            {
                                if (fields.Length > 0) fields = fields + ", ";
                                fields = fields + "[" + column[0] + "]";
                                switch (column[3])
                                {
                                    case "varchar":
                                    case "nvarchar":
                                    case "char":
                                        fields = fields + " " + column[3] + "(" + column[2] + ")";
                                        break;
                                    case "numeric":
                                        fields = fields + " " + column[3] + "(" + column[5] + "," + column[4] + ")";
                                        break;
                                    case "varbinary":
                                        fields = fields + " " + column[3] + "(max)";
                                        break;
                                    default:
                                        fields = fields + " " + column[3];
                                        break;
                                }
                                if (!string.IsNullOrEmpty(column[9]))
                                {
                                    fields = fields + " DEFAULT " + column[9];
                                }
                            }
                        }
                    }
                }
                //tableName is empty when we try to copy a table not in the list
                if (string.IsNullOrEmpty(tableName))
                {
                    tableName = Path.GetFileName(filePath);
                    tableName = Path.GetFileNameWithoutExtension(tableName);
                    tableName = tableName.Substring(tableName.IndexOf('_') + 1);
                }

                //big tables need a longer command timeout
                if (rowCount > 0.0)
                {
                    // A positive row count yields a command timeout for the post-load batches;
                    // otherwise null is passed.
                    iSqlTimeout = SQLTools.computeTimeOut(rowCount, conn);
                }

                newTable = newTable + "DROP SEQUENCE IF EXISTS [" + tableName + "_sequence]; ";
                newTable = newTable + "DROP TABLE IF EXISTS [" + tableName + "]; ";
                newTable = newTable + "CREATE TABLE [" + tableName + "] (" + fields;
                newTable += ", WB_HASH char(64)";
                newTable += ", WB_DELETED BIT";
                newTable += ", WB_RECNO NUMERIC(8), PRIMARY KEY(WB_RECNO)";
                newTable += ");";

                try
                {
                    // PARAM_VIEW is created before the load, and its indexes only after the load.
                    SQLTools.SqlExecuteNonQuery(newTable, conn);

                    if (tableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        newTable = getParamViewCreationQuery();
                        SQLTools.SqlExecuteNonQuery(newTable, conn);
                    }

                    // The target is fully qualified and the format file is passed with -f; no
                    // terminators are appended because the local switch string is empty.
                    string bcpCmd = $"\"[{databaseDest}].[dbo].[{tableName}]\"" + @" in" + @" """ + filePath + @"""" + $" -f \"{formatFile}\"" +
                                     bcpParametersFormat;

                    bcpCmd += " -S \"" + cs.DataSource + "\"";

                    if (cs.IntegratedSecurity)
                    {
                        bcpCmd += " -T";
                    }
                    else
                    {
                        bcpCmd += " -U\"" + cs.UserID + "\" -P\"" + cs.Password + "\"";
                    }
                    bcpCmd += " -l 300";

                    executeBCPcmd(bcpCmd, ref numberRowsCopied);

                    if (lstIndexQueries.Count > 0)
                    {
                        // Each deferred computed-column batch runs separately with the computed
                        // timeout.
                        foreach (string query in lstIndexQueries)
                        {
                            SQLTools.SqlExecuteNonQuery(query, conn, null, out _, false, iSqlTimeout);
                        }
                    }

                    if(tableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        newTable = getParamIndexCreationQuery();
                        SQLTools.SqlExecuteNonQuery(newTable, conn);
                    }

                    if (lDbkNotExist.Count > 0)
                    {
                        foreach (var index in lDbkNotExist)
                        {
                            // The indexes created by the deferred batches are rebuilt once all of
                            // them exist.
                            newTable = $"ALTER INDEX {index} ON [{databaseDest}].dbo.[{tableName}] REBUILD;";

                            SQLTools.SqlExecuteNonQuery(newTable, conn, null, out _, false, iSqlTimeout);
                        }
                    }

                    //reset sequence for WB_RECNO number
                    newTable = $@"DECLARE @newseed NUMERIC(8);
		                    SELECT @newseed =  ISNULL(MAX(WB_RECNO),0)+1 FROM [{databaseDest}].dbo.[{tableName}];
                            DECLARE @req NVARCHAR(1000);
		                    SET @req = ' CREATE SEQUENCE [{tableName}_sequence] AS NUMERIC(8,0) START WITH '+cast(@newseed as NVARCHAR)+' INCREMENT BY 1 NO CACHE;'
                            EXEC sp_executesql @req;";
                    SQLTools.SqlExecuteNonQuery(newTable, conn, null, out _, false, iSqlTimeout);

                    newTable = $@"ALTER TABLE [{databaseDest}].dbo.[{tableName}] ADD  CONSTRAINT [{tableName}_WB_RECNO_SEQUENCE]  DEFAULT (NEXT VALUE FOR [{tableName}_sequence]) FOR [WB_RECNO];
                            ALTER TABLE [{databaseDest}].dbo.[{tableName}] WITH CHECK CHECK CONSTRAINT ALL;";
                    SQLTools.SqlExecuteNonQuery(newTable, conn, null, out _, false, iSqlTimeout);

                    // Same count check as the legacy path; here the format file is deleted as
                    // well, both on success and on mismatch.
                    if (rowCount != -1 && rowCount != numberRowsCopied)
                    {
                        mLastErrorMessage = $"{rowCount} rows to copy, {numberRowsCopied} row copied for table {tableName}";
                        conn.Close();
                        System.IO.File.Delete(strucFile);
                        System.IO.File.Delete(filePath);
                        System.IO.File.Delete(formatFile);
                        return false;
                    }

                    System.IO.File.Delete(strucFile);
                    System.IO.File.Delete(filePath);
                    System.IO.File.Delete(formatFile);
                    conn.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    conn.Close();
                    mLastErrorMessage = ex.Message.ToString();
                    return false;
                }
            }
            else
            {
                mLastErrorMessage = "No DB file struct";
                conn.Close();
                return false;
            }
        }


        /// <summary>
        /// Get the View query for creating the PARAM_VIEW because we can't have
        /// in the same query the PARAM table creation and the index creation on its view.
        /// This method is used in order to create these 2 elements on these conditions:
        /// - The required Param table is present in the source database and the param table index file is nowhere in the structure file.
        /// - The required Param table is NOT present in the source database and the param table index file present in the structure file will be copied after this method.
        /// </summary>
        /// <returns>The param view creation query.</returns>
        private string getParamViewCreationQuery()
        {
            // SCHEMABINDING lets SQL Server index the view. IDIDX is the upper-cased Id padded to
            // 25 characters for live rows, and 25 spaces for rows flagged deleted; a null
            // WB_DELETED counts as live.
            return "CREATE VIEW [dbo].[PARAM_VIEW] WITH SCHEMABINDING AS " +
                   "SELECT [ID], [VALUE], [VALUEEXT], [recorddate], [recordtime], [WB_DELETED], [WB_RECNO]" +
                   ", (iif( isnull(wb_deleted,0) <> 1,UPPER(cast([Id] as CHAR(25))),space(25))) as IDIDX " +
                   "FROM [dbo].[PARAM];";
        }

        /// <summary>
        /// Get the View query for creating the PARAM.IPX index.
        /// It must be executed after the view has been created.
        /// </summary>
        /// <returns>The param view index creation query.</returns>
        private string getParamIndexCreationQuery()
        {
            // The unique clustered index on WB_RECNO must come first because an indexed view needs
            // it before any nonclustered index. The ADS_ properties then describe IDIDX the same
            // way restore describes computed index columns.
            return
                "CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON [dbo].[PARAM_VIEW] ([WB_RECNO] ASC);" +
                "CREATE NONCLUSTERED INDEX [IDIDX] ON [dbo].[PARAM_VIEW] ([IDIDX] ASC);" +
                "EXEC sys.sp_addextendedproperty @name = N'ADS_COMPOUND', @value = N'1' , @level0type = N'SCHEMA',@level0name = N'dbo', @level1type = N'VIEW',@level1name = N'PARAM_VIEW', @level2type = N'COLUMN',@level2name = N'IDIDX';" +
                "EXEC sys.sp_addextendedproperty @name = N'ADS_CONDITION', @value = N'' , @level0type = N'SCHEMA',@level0name = N'dbo', @level1type = N'VIEW',@level1name = N'PARAM_VIEW', @level2type = N'COLUMN',@level2name = N'IDIDX';" +
                "EXEC sys.sp_addextendedproperty @name = N'ADS_CUSTOM', @value = N'0' , @level0type = N'SCHEMA',@level0name = N'dbo', @level1type = N'VIEW',@level1name = N'PARAM_VIEW', @level2type = N'COLUMN',@level2name = N'IDIDX';" +
                "EXEC sys.sp_addextendedproperty @name = N'ADS_DESCENDING', @value = N'0' , @level0type = N'SCHEMA',@level0name = N'dbo', @level1type = N'VIEW',@level1name = N'PARAM_VIEW', @level2type = N'COLUMN',@level2name = N'IDIDX';" +
                "EXEC sys.sp_addextendedproperty @name = N'ADS_EXPRESSION', @value = N'iif(.not. deleted(),upper(Id),space(25))' , @level0type = N'SCHEMA',@level0name = N'dbo', @level1type = N'VIEW',@level1name = N'PARAM_VIEW', @level2type = N'COLUMN',@level2name = N'IDIDX';" +
                "EXEC sys.sp_addextendedproperty @name = N'ADS_UNIQUE', @value = N'0' , @level0type = N'SCHEMA',@level0name = N'dbo', @level1type = N'VIEW',@level1name = N'PARAM_VIEW', @level2type = N'COLUMN',@level2name = N'IDIDX';";
        }

        /// <summary>
        /// Ordinals follow the field order of the structure query in BackupTable, e.g. _is_computed
        /// is 8, _tablename 17 and _tablerowcount 18, matching the literal indexes the restore
        /// methods use.
        /// </summary>
        private enum columnPos
        {
            _fieldName,
            _column_id,
            _fieldlength,
            _datatype,
            _fielddec,
            _fieldprec,
            _is_nullable,
            _is_identity,
            _is_computed,
            _default_value,
            _compute_definition,
            _ads_compound,
            _ads_condition,
            _ads_custom,
            _ads_descending,
            _ads_expression,
            _ads_unique,
            _tablename,
            _tablerowcount
        }

        /// <summary>
        /// Format a given value in order to be used in index creation query
        /// </summary>
        /// <param name="value">The original value</param>
        /// <param name="escapeApostrophe"><value>true</value> vif the simple quote must be escaped (and so double)</param>
        /// <returns>Thef formatted value</returns>
        private string FormatindexValue(string value, bool escapeApostrophe = false)
        {
            // Null and empty values come back unchanged. Otherwise NUL characters are removed and,
            // when asked, quotes are doubled, e.g. it's followed by a NUL becomes it''s.
            if (!string.IsNullOrEmpty(value))
            {
                if (escapeApostrophe)
                    value = value.Replace("'", "''");

                //let's remove null characters
                value = value.Replace("\0", "");
            }
            return value;
        }

        [PreserveSig]
        public bool Init(BrideVio folder)
        {
            // Must run before createZipCodeFromOrgFile, createCodForFromOrgFile,
            // createCountryFromOrgFile, createCurrencyFromOrgFile and copyACFFromOrgFile, which
            // dereference folderDataBase; it also installs the CopyOrg procedure they call.
            folderDataBase = folder;
            return CreateOrAlterStoreProc();
        }

        private bool CreateOrAlterStoreProc()
        {
            List<ErrorMigration> listErrors = new List<ErrorMigration>();

            // Both procedure scripts run on the folder's own open connection, and the first
            // failure returns false.
            if (!GenericTools.CreateSqlScript(new string[] { "WBCDB_12_CreateProcedure_CopyOrg" }, (folderDataBase.database as Sql.SqlDatabase).sqlClass.mySqlConnection, ref listErrors)) return false;
            if (!GenericTools.CreateSqlScript(new string[] { "WBCDB_13_CreateProcedure_WB_CopyTableStructure2" }, (folderDataBase.database as Sql.SqlDatabase).sqlClass.mySqlConnection, ref listErrors)) return false;


            return true;
        }

        private bool SqlExecuteNonQuery(string sql, BrideVio connection, int timeout = 0)
        {
            // Runs on the folder's connection within its current transaction, if one is set, so
            // the command joins that transaction.
            SqlConnection sqlConnection = (connection.database as Sql.SqlDatabase).sqlClass.mySqlConnection;
            SqlTransaction transaction = (connection.database as Sql.SqlDatabase).sqlClass.mySqlTransaction;
            // A zero timeout becomes four times the connection's command timeout, e.g. 30 becomes
            // 120.
            if (timeout == 0) timeout = sqlConnection.CommandTimeout() * 4;
            return SQLTools.SqlExecuteNonQuery(sql, sqlConnection, transaction, out lastException, false, timeout);
        }

        [PreserveSig]
        public bool createZipCodeFromOrgFile(string legislation)
        {
            string tableNameSrc = "ZIPCODE.ORG";
            string condition = "";

            // legislation must not be null. BE uses ZIPCODE.ORG, FR and LU use ZIPCODE_ALL.ORG
            // filtered on the ZIPCODEID prefix, ALL copies ZIPCODE_ALL.ORG unfiltered, and any
            // other value falls back to ZIPCODE.ORG.
            switch (legislation.ToUpper())
            {
                case ("BE"):
                    tableNameSrc = "ZIPCODE.ORG";
                    break;
                case ("FR"):
                    tableNameSrc = "ZIPCODE_ALL.ORG";
                    // Quotes are doubled because createTableFromOrgFile places the condition
                    // inside a quoted literal, so the procedure receives LIKE('FR-%').
                    condition = "[ObdalinClassicDB].[dbo].[" + tableNameSrc + "].[ZIPCODEID] LIKE(''FR-%'')";
                    break;
                case ("LU"):
                    tableNameSrc = "ZIPCODE_ALL.ORG";
                    condition = "[ObdalinClassicDB].[dbo].[" + tableNameSrc + "].[ZIPCODEID] LIKE(''LU-%'')";
                    break;
                case ("ALL"):
                    tableNameSrc = "ZIPCODE_ALL.ORG";
                    break;
            }

            return createTableFromOrgFile(new orgParameters()
            {
                tableNameSrc = tableNameSrc,
                tableNameDest = "ZIPCODE",
                condition = condition,
                language = "",
                copyDataStructure = true,
                updateRefPCN = false,
                fieldToReplace = "",
                fieldToCopy = ""
            });
        }

        [PreserveSig]
        public bool createCodForFromOrgFile()
        {
            // Copies CODFOR.ORG with its structure into CODFOR, with no filter and no language.
            return createTableFromOrgFile(new orgParameters()
            {
                tableNameSrc = "CODFOR.ORG",
                tableNameDest = "CODFOR",
                condition = "",
                language = "",
                copyDataStructure = true,
                updateRefPCN = false,
                fieldToReplace = "",
                fieldToCopy = ""
            });
        }


        [PreserveSig]
        public bool createCountryFromOrgFile(string language)
        {
            // The language travels to CopyOrg as a quoted literal; a blank language becomes an
            // empty string.
            return createTableFromOrgFile(new orgParameters()
            {
                tableNameSrc = "COUNTRY.ORG",
                tableNameDest = "COUNTRY",
                condition = "",
                language = language,
                copyDataStructure = true,
                updateRefPCN = false,
                fieldToReplace = "",
                fieldToCopy = ""
            });
        }

        [PreserveSig]
        public bool createCurrencyFromOrgFile(string language)
        {
            return createTableFromOrgFile(new orgParameters()
            {
                tableNameSrc = "CURRENCY.ORG",
                tableNameDest = "CURRENCY",
                condition = "",
                language = language,
                copyDataStructure = true,
                updateRefPCN = false,
                fieldToReplace = "",
                fieldToCopy = ""
            });
        }

        /// <summary>
        /// Copies the contents of ACF.ORG of the obdalinClassic database to the ACF table of the accounting firm database.
        /// </summary>
        /// <param name="orgPath">The path to Org files</param>
        /// <param name="language">The language id</param>
        /// <param name="updateRefPCN">Update or not from field Refpcn</param>
        /// <param name="numberLength">Length of account number</param>
        /// <returns>True if the call was successful, false otherwise</returns>
        [PreserveSig]
        public bool copyACFFromOrgFile(string orgPath, string language, bool updateRefPCN, int numberLength)
        {
            // The source table is named after the org file, e.g. a path ending in ACF.ORG reads
            // table ACF.ORG in ObdalinClassicDB.
            string tableNameSrc = Path.GetFileName(orgPath);
            orgParameters orgParams;

            // Replacement expression that trims NUMBER to numberLength characters, e.g. 6 gives
            // LEFT(...[ACF.ORG].[NUMBER],6). The table name is bracket-escaped first, then
            // quote-escaped because the expression travels as a string literal.
            string updateField = $"'[NUMBER]=LEFT([ObdalinClassicDB].[dbo].[{EscapeSqlLiteral(EscapeSqlIdentifier(tableNameSrc))}].[NUMBER],{numberLength})'";

            // With copyDataStructure false, the existing ACF columns are kept and only the listed
            // fields are copied.
            orgParams = new orgParameters()
            {
                tableNameSrc = tableNameSrc,
                tableNameDest = "ACF",
                condition = "",
                language = language,
                copyDataStructure = false,
                updateRefPCN = updateRefPCN,
                fieldToReplace = updateField,
                fieldToCopy = "[TYPE], [NUMBER], [NAME11], [NAME12], [ISINBY1], [ISINBY2], [CATEGORY], [DEBCREDFLT], [CENTRALID], [ISPRINTSUM], [VATCODE]"
            };

            if (updateRefPCN)
            {
                // REFPCN joins the copied columns only when it is also to be updated.
                orgParams.fieldToCopy += ", REFPCN";
            }

            return createTableFromOrgFile(orgParams);
        }

        /// <summary>
        /// Parameters for one CopyOrg call. default(orgParameters) bypasses the constructor and
        /// leaves the strings null, so instances are created with new as the callers here do.
        /// </summary>
        struct orgParameters
        {
            public string tableNameSrc;
            public string tableNameDest;
            public string condition;
            public string language;
            public bool copyDataStructure; //avoid to drop destination field : this CANNOT be done if we want to  multi copy table : example copy dicfin twice : name + address
            public bool updateRefPCN;
            public string fieldToReplace;
            public string fieldToCopy;
            public orgParameters()
            {
                tableNameSrc = "";
                tableNameDest = "";
                condition = "";
                language = "";
                copyDataStructure = true;
                updateRefPCN = false;
                fieldToReplace = "";
                fieldToCopy = "";
            }
        }

        private bool createTableFromOrgFile(orgParameters _orgParameters)
        {
            #region check parameters
            // A blank language is sent as an empty literal; otherwise it is quoted with quotes
            // doubled, e.g. FR becomes 'FR'.
            if (string.IsNullOrWhiteSpace(_orgParameters.language))
            {
                _orgParameters.language = "''";
            }
            else
            {
                _orgParameters.language = "'" + EscapeSqlLiteral(_orgParameters.language) + "'";
            }

            // fieldToReplace is inserted unquoted, so callers pass it already quoted; a blank
            // value becomes ''.
            if (string.IsNullOrWhiteSpace(_orgParameters.fieldToReplace))
            {
                _orgParameters.fieldToReplace = "''";
            }
            #endregion

            //the copy SP is in the generic db ObdalinClassicDB and also in the account firm
            //then the query provided to SQL cmd can be preceded by the object initial catalog :
            //ObdalinClassicDB.dbo.Table or AccountingFirmData.dbo.Table
            //this enable a generic Sql management using a single connection to ObdalinClassicDB

            //the query execution too is managed by the account firm (folder) database such as :
            //ObdalinClassicDB.dbo.Table

            string sqlCmd = $"BEGIN " +
                      $"Exec [{(folderDataBase.database as Sql.SqlDatabase).socShortName}_{(folderDataBase.database as Sql.SqlDatabase).serial}].[dbo].[CopyOrg] " +
                                        $"@dbdest='{(folderDataBase.database as Sql.SqlDatabase).socShortName}_{(folderDataBase.database as Sql.SqlDatabase).serial}'" +
                                        $", @table='{EscapeSqlLiteral(_orgParameters.tableNameSrc)}'" +
                                        $", @tableDest='{EscapeSqlLiteral(_orgParameters.tableNameDest)}'" +
                                        $", @bookyear=''" +
                                        $", @condition='{_orgParameters.condition}'" +
                                        $", @copyindex=0" +
                                        $", @language={_orgParameters.language}, @copyDataStructure={(_orgParameters.copyDataStructure == true ? 1 : 0)}, @updateRefPCN={(_orgParameters.updateRefPCN == true ? 1 : 0)}, @fieldToReplace={_orgParameters.fieldToReplace} " +
                                        $", @columnName='{_orgParameters.fieldToCopy}'" +
                                        $" END";

            // The batch calls CopyOrg in the folder database socShortName_serial, which is also
            // the destination. condition and fieldToCopy are placed inside quotes as given, so
            // callers must pre-double any quotes, as createZipCodeFromOrgFile does.
            return SqlExecuteNonQuery(sqlCmd, folderDataBase);
        }
    }
}
