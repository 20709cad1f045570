/*
 * Sets up SQL Server databases and moves flat .org files or user files into them through Export.
 * ObdalinClassicDB.Start chooses or creates a login and makes sure the shared database, its role
 * and its user exist. It then runs the setup scripts, saves the credentials through OrgXml,
 * migrates each .org file not already present as a table, and grants the database role rights on
 * each migrated table. ObdalinLicenceDB.Create drops and recreates a database for one serial, and
 * Migrate must follow it because both use the same connection string builder. Both classes collect
 * failures as ErrorMigration entries and pass Export's progress events on.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// Runs a staged setup. As Start advances, status moves through the Status values in
    /// declaration order, skipping Server_Role_And_Generic_User unless a login must be ensured, and
    /// it ends at Success or Error. Errors build up in errorMigration across calls, because the
    /// list is never cleared.
    /// </summary>
    [ComVisible(false)]
    public class ObdalinClassicDB
    {
        /// <summary>
        /// Signature shared by every event in this class. For logCheckedObdalinClassicDB the
        /// payload is a string message.
        /// </summary>
        [ComVisible(false)]
        public delegate void EventArgs(object sender, object e);

        public enum Status
        {
            Initialized,
            Connecting,
            Server_Role_And_Generic_User,
            Database,
            Database_role,
            Scripts_And_Views,
            Save_Generic_Creadential,
            Migrate_Org_Files,
            Success,
            Error
        };

        /// <summary>
        /// Receives step names and outcomes such as start, failed and completed, the name of each
        /// file being migrated, and one line per forwarded Export event.
        /// </summary>
        public event EventArgs logCheckedObdalinClassicDB;
        public event EventArgs tableMigrationProgress;
        public event EventArgs logNewTable;
        public event EventArgs logEndTable;
        public event EventArgs newTable;
        private List<ErrorMigration> errorMigration = new List<ErrorMigration>();
        private SqlConnectionStringBuilder initialCS;
        private string orgPath;
        private bool forceOrgUpdate;
        /// <summary>
        /// Decides in Start how the working connection string is obtained.
        /// </summary>
        private UsersAndRolesTools.TypeOfUser userUsed;

        public Status status { get; protected set; }
        /// <summary>
        /// TrustServerCertificate is forced on before the builder is used. An explicit typeOfUser
        /// other than None is kept as given; otherwise CheckUserUsed infers it from the credentials
        /// in the connection string.
        /// </summary>
        public ObdalinClassicDB(string connectionString, string orgPath, bool forceOrgUpdate = false, UsersAndRolesTools.TypeOfUser typeOfUser = UsersAndRolesTools.TypeOfUser.None) {
            initialCS = new SqlConnectionStringBuilder(connectionString);
            initialCS.TrustServerCertificate = true;
            this.orgPath = orgPath;
            this.forceOrgUpdate = forceOrgUpdate;
            status = Status.Initialized;
            if (typeOfUser != UsersAndRolesTools.TypeOfUser.None)
            {
                userUsed = typeOfUser;
                return;
            }
            userUsed = UsersAndRolesTools.CheckUserUsed(initialCS);
        }

        /// <summary>
        /// Same as the main constructor with forceOrgUpdate off.
        /// </summary>
        public ObdalinClassicDB(string connectionString, string orgPath, UsersAndRolesTools.TypeOfUser typeOfUser) : this(connectionString, orgPath, false, typeOfUser)
        {
        }
        /// <summary>
        /// Returns a copy of the errors collected so far, so callers cannot change the internal
        /// list.
        /// </summary>
        public ErrorMigration[] GetErrors()
        {
            return errorMigration.ToArray();
        }

        /// <summary>
        /// Returns true only when every stage succeeds and every selected .org file migrates.
        /// Failures in the early stages return false at once, while a failed table migration is
        /// recorded and the loop carries on. On every path the finally block closes the connection
        /// if it is still open.
        /// </summary>
        public bool Start()
        {
            string newconnectionstring = "";
            logCheckedObdalinClassicDB?.Invoke(this, "start");
            status = Status.Connecting;
            // csb is the same builder object as initialCS, so changes made through it here, such
            // as the master catalog set below, stay in initialCS.
            SqlConnectionStringBuilder csb = initialCS;
            csb.TrustServerCertificate = true;
            bool result = false;
            SqlConnection conn = null;
            try
            {
                switch (userUsed)
                {
                    // The generic login is used exactly as given.
                    case UsersAndRolesTools.TypeOfUser.Generic:
                        newconnectionstring = csb.ConnectionString;
                        break;
                    // A licence login switches to the generic login on master. The generic
                    // password is recomputed by opening a connection with the licence credentials
                    // and reading the server name.
                    case UsersAndRolesTools.TypeOfUser.Licence:
                        newconnectionstring = (new SqlConnectionStringBuilder(csb.ConnectionString) { TrustServerCertificate = true, UserID = "ZALRINEX_GENERIC", InitialCatalog = "master", Password = UsersAndRolesTools.GetGeneratePassword(csb.ConnectionString) }).ConnectionString;
                        break;
                    // Admin and other logins connect to master and create the generic server role
                    // and login if needed, then continue with the connection string that this
                    // check returns.
                    case UsersAndRolesTools.TypeOfUser.AdminTCPPwd:
                    case UsersAndRolesTools.TypeOfUser.Other:
                        csb.InitialCatalog = "master";
                        conn = new SqlConnection(csb.ConnectionString);
                        conn.Open();
                        
                        status = Status.Server_Role_And_Generic_User;
                        (bool result, string eventArg) csServerConfig = UsersAndRolesTools.CheckObdalinGenericServerUser(conn);
                        if (csServerConfig.result == false)
                        {
                            status = Status.Error;
                            errorMigration.Add(new ErrorMigration(csServerConfig.eventArg, MigrationErrorLevel.Critical, new Exception(csServerConfig.eventArg)));
                            logCheckedObdalinClassicDB?.Invoke(this, "failed");
                            return false;
                        }
                        // On success eventArg holds the generic login's connection string; on
                        // failure it holds the error text.
                        newconnectionstring = csServerConfig.eventArg;
                        conn.Close();
                        break;
                    default:
                        break;
                }
                // From here on, work runs on a fresh connection as the selected login, which is
                // the generic one for the licence, admin and other cases.
                csb = new SqlConnectionStringBuilder(newconnectionstring);
                csb.TrustServerCertificate= true;
                conn = new SqlConnection(csb.ConnectionString);
                conn.Open();
                status = Status.Database;

                // The database is created only when it is missing, so a rerun keeps the existing
                // data.
                if (!SQLClass.DatabaseExists(csb.ConnectionString, "ObdalinClassicDB"))
                {
                    logCheckedObdalinClassicDB?.Invoke(this, "CreateDatabase");
                    if (!SQLTools.SqlExecuteNonQuery(SQLTools.GetSQLCreateDatabaseExpr("ObdalinClassicDB"), conn,null, out Exception error))
                    {
                        status = Status.Error;
                        errorMigration.Add(new ErrorMigration(error.Message, MigrationErrorLevel.Critical, error));
                        logCheckedObdalinClassicDB?.Invoke(this, "failed");
                        return false;
                    }
                }

                conn.ChangeDatabase("ObdalinClassicDB");

                status = Status.Database_role;
                logCheckedObdalinClassicDB?.Invoke(this, "checkObdalinDatabaseRoleAndUser");
                (bool result, string error) csdatabaseRole = UsersAndRolesTools.checkObdalinDatabaseRoleAndUser(conn, "ObdalinClassicDB", csb.UserID);
                if (csdatabaseRole.result == false)
                {
                    status = Status.Error;
                    errorMigration.Add(new ErrorMigration(csdatabaseRole.error, MigrationErrorLevel.Critical, new Exception(csdatabaseRole.error)));
                    logCheckedObdalinClassicDB?.Invoke(this, "failed");
                    return false;
                }

                List<ErrorMigration> errors = new List<ErrorMigration>();
                status = Status.Scripts_And_Views;
                logCheckedObdalinClassicDB?.Invoke(this, "Scripts_And_Views");
                // A script failure is thrown rather than returned. The catch below turns the
                // joined messages into a single critical error.
                if (!GenericTools.CreateSqlScript(GenericTools.GetScriptsArray("WBCDB"), conn, ref errors))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (ErrorMigration error in errors)
                    {
                        sb.AppendLine(error.description);
                    }
                    logCheckedObdalinClassicDB?.Invoke(this, "failed");
                    throw new Exception(sb.ToString());
                }
                status = Status.Save_Generic_Creadential;
                OrgXml generic = new OrgXml(orgPath);
                // Writes the working connection's server, login, password and integrated-security
                // flag through OrgXml before any file is migrated. A false return stops the run
                // and records lastErrorMessage.
                if (!generic.InitializeOrgData(orgPath, csb.DataSource, csb.UserID, csb.Password, csb.IntegratedSecurity))
                {
                    status = Status.Error;
                    errorMigration.Add(new ErrorMigration(generic.lastErrorMessage, MigrationErrorLevel.Critical, new Exception(generic.lastErrorMessage)));
                    logCheckedObdalinClassicDB?.Invoke(this, "failed");
                    return false;
                }

                status = Status.Migrate_Org_Files;
                // Only .org files directly inside orgPath are considered; subfolders are ignored.
                string[] orgArray = System.IO.Directory.GetFiles(orgPath, "*.org", System.IO.SearchOption.TopDirectoryOnly);
                // Without forceOrgUpdate, files whose name already exists as a table are skipped.
                // The comparison uses the whole file name with its extension and ignores case, so
                // C:\data\clients.org is dropped when sys.tables lists CLIENTS.ORG, which matches
                // the upper-case table name built below.
                if (!forceOrgUpdate)
                {
                    SqlCommand cmd = new SqlCommand("SELECT [name] FROM sys.tables ", conn);
                    using (SqlDataReader sqldata = cmd.ExecuteReader())
                    {
                        List<string> orgList = orgArray.ToList();
                        while (sqldata.Read())
                        {
                            // Each table row removes at most the first file whose name matches it.
                            int index = orgList.FindIndex(x => { return System.IO.Path.GetFileName(x).Equals(sqldata.GetString(0), StringComparison.InvariantCultureIgnoreCase); });
                            if (index > -1)
                            {
                                orgList.RemoveAt(index);
                            }
                        }
                        orgArray = orgList.ToArray();
                    }
                }

                // If no files are left to migrate, the run counts as a success.
                result = true;
                if (orgArray.Length != 0)
                {
                    Export e = new Export("", "0", "", orgPath);
                    e.newTable += Export_newTable;
                    e.logNewTable += Export_logNewTable;
                    e.logEndTable += Export_LogEndTable;
                    e.tableMigrationProgress += Export_tableMigrationProgress;
                    e.timerElaspeTime = 10;
                    // Export bulk-loads through this connection, which is already open on the new
                    // database.
                    e.InitBulkConnection(conn);

                    List<string> grantList = new List<string>();
                    logCheckedObdalinClassicDB?.Invoke(this, "grantList");
                    foreach (string name in orgArray)
                    {
                        logCheckedObdalinClassicDB?.Invoke(this, name);
                        // The table name is the file name in upper case, extension included.
                        string tablename = System.IO.Path.GetFileName(name).ToUpper();
                        bool tableResult = e.MigrateTable(name, tablename);
                        // A failed table is recorded and the loop moves on to the next file.
                        if (!tableResult)
                        {
                            result = false;
                            errorMigration.Add(new ErrorMigration("Cannot migrate table " + tablename, MigrationErrorLevel.Critical, new Exception("Cannot migrate table " + tablename)));
                        }
                        // Each migrated table gets nine permissions for the shared database role,
                        // one batch per table. A failing grant ends the whole run at once.
                        if (tableResult)
                        {
                            grantList.Clear();
                            // For CLIENTS.ORG each entry reads like ALTER ON [dbo].[CLIENTS.ORG].
                            string onoff = "ON [dbo].[" + tablename + "]";
                            grantList.Add("ALTER " + onoff);
                            grantList.Add("CONTROL " + onoff);
                            grantList.Add("DELETE " + onoff);
                            grantList.Add("INSERT " + onoff);
                            grantList.Add("REFERENCES " + onoff);
                            grantList.Add("SELECT " + onoff);
                            grantList.Add("UPDATE " + onoff);
                            grantList.Add("VIEW CHANGE TRACKING " + onoff);
                            grantList.Add("VIEW DEFINITION " + onoff);
                            bool granted = UsersAndRolesTools.GrantTo(conn, "ZALRINEX-GeneralDatabase-DatabaseRole", grantList.ToArray());
                            if (granted == false)
                            {
                                status = Status.Error;
                                errorMigration.Add(new ErrorMigration("Cannot grant rights " + onoff, MigrationErrorLevel.Critical, new Exception("Cannot grant rights " + onoff)));
                                logCheckedObdalinClassicDB?.Invoke(this, "failed");
                                return false;
                            }
                        }
                        // The bank code file gets an extra index whether or not its migration
                        // succeeded. Its table definition is read back from the source file, and
                        // its index list is replaced by the single CODEBIC index, whose key is an
                        // xBase expression.
                        if (tablename.Equals("BankCode_For_Iban.org", StringComparison.InvariantCultureIgnoreCase))
                        {
                            logCheckedObdalinClassicDB?.Invoke(this, "BankCode_For_Iban_CreateIndexes");
                            DefTable defTable = e.GetDefTableFromDbf(name, tablename);
                            defTable.indexes = new DefDbfIndex[] {
                                new DefDbfIndex("CODEBIC", "iif (.not. deleted(), COUNTRY + NUMBERBNK, SPACE(5))","" ,true, false, false, false)
                            };
                            e.CreateIndexes(defTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here as a critical error, including the script failure
                // thrown above.
                result = false;
                errorMigration.Add(new ErrorMigration(ex.Message, MigrationErrorLevel.Critical, ex));
                logCheckedObdalinClassicDB?.Invoke(this, "failed");
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            // Reached only when Start did not return early.
            if (result)
            {
                status = Status.Success;
                logCheckedObdalinClassicDB?.Invoke(this, "completed");
            }
            else
            {
                status = Status.Error;
                logCheckedObdalinClassicDB?.Invoke(this, "failed");
            }
            return result;
        }

        /// <summary>
        /// Each handler re-raises the Export event with Export's own sender. It then writes a line
        /// to logCheckedObdalinClassicDB that starts with the handler name and ends with the
        /// payload's ToString.
        /// </summary>
        public void Export_newTable(object sender, object e)
        {
            newTable?.Invoke(sender, e);
            logCheckedObdalinClassicDB?.Invoke(this, "Export_newTable " + e.ToString());
        }

        public void Export_logNewTable(object sender, object e)
        {
            logNewTable?.Invoke(sender, e);
            logCheckedObdalinClassicDB?.Invoke(this, "Export_logNewTable " + e.ToString());
        }

        public void Export_LogEndTable(object sender, object e)
        {
            logEndTable?.Invoke(sender, e);
            logCheckedObdalinClassicDB?.Invoke(this, "Export_LogEndTable " + e.ToString());
        }

        public void Export_tableMigrationProgress(object sender, object e)
        {
            tableMigrationProgress?.Invoke(sender, e);
            logCheckedObdalinClassicDB?.Invoke(this, "Export_tableMigrationProgress " + e.ToString());
        }
    }

    /// <summary>
    /// Creates and fills one database per licence serial, named from a fixed prefix plus the
    /// serial. Create must run before Migrate, because Create rewrites the catalog in initialCS,
    /// and where needed its login, and Migrate then connects with it.
    /// </summary>
    [ComVisible(false)]
    public class ObdalinLicenceDB
    {
        [ComVisible(false)]
        public delegate void EventArgs(object sender, object e);

        [ComVisible(false)]
        public enum Status
        {
            Initialized,
            Connecting,
            Server_Role_And_Licence_User,
            Database,
            Database_role,
            Scripts_And_Views,
            Migrate_Users_Files,
            Success,
            Error
        };

        public event EventArgs tableMigrationProgress;
        public event EventArgs logNewTable;
        public event EventArgs logEndTable;
        public event EventArgs newTable;
        /// <summary>
        /// Raised with start when Create begins, and again with whatever Export passes when its
        /// migration finishes.
        /// </summary>
        public event EventArgs exportMigrationStatus;
        private List<ErrorMigration> errorMigration = new List<ErrorMigration>();
        private SqlConnectionStringBuilder initialCS;
        private string serial;
        /// <summary>
        /// Passed unchanged to Export.MigrateUsersDBFLike.
        /// </summary>
        private bool keepOriginalFiles;

        public Status status { get; protected set; }
        /// <summary>
        /// Only stores the settings; no connection is made until Create runs.
        /// </summary>
        public ObdalinLicenceDB(string connectionString, string serial, bool keepOriginalFiles =false)
        {
            initialCS = new SqlConnectionStringBuilder(connectionString);
            initialCS.TrustServerCertificate = true;
            status = Status.Initialized;
            this.serial = serial;
            this.keepOriginalFiles = keepOriginalFiles;
        }
        public ErrorMigration[] GetErrors()
        {
            return errorMigration.ToArray();
        }

        /// <summary>
        /// Returns true when the licence database has been created again from scratch. An existing
        /// database of the same name is dropped first, so its contents are lost.
        /// </summary>
        public bool Create()
        {
            exportMigrationStatus?.Invoke(this, "start");
            status = Status.Connecting;
            SqlConnection conn = null;
            // csb is the same object as initialCS, so the login and catalog set here remain for
            // Migrate.
            SqlConnectionStringBuilder csb = initialCS;
            csb.TrustServerCertificate = true;
            string databaseName = "ZALRINEX_LIC_" + serial;

            // A Windows-authenticated or generic session is switched to the licence login. Its
            // password comes from the serial and the server name, read over a short-lived
            // connection. That connection is opened outside the try block, so its failures reach
            // the caller as exceptions.
            if (csb.IntegratedSecurity || csb.UserID == "ZALRINEX_GENERIC")
            {
                conn = new SqlConnection(csb.ConnectionString);
                conn.Open();

                csb.IntegratedSecurity = false;
                csb.UserID = "ZALRINEX_" + serial;
                csb.Password = UsersAndRolesTools.GetGeneratePassword(conn, serial);
                conn.Close();

            }
            csb.InitialCatalog = databaseName;
            bool result = false;
            try
            
            {
                // licence database creation
                bool exist = SQLClass.DatabaseExists(csb.ConnectionString,databaseName);

                // The drop and create run from master, because SQL Server cannot drop a database
                // that is the connection's current one.
                csb.InitialCatalog = "master";
                conn = new SqlConnection(csb.ConnectionString);
                conn.Open();

                // If the database exists, SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other
                // sessions so the drop can go ahead; otherwise the first entry is empty and only
                // the create runs. Both statements reach the server as one batch joined with CRLF.
                string[] commands = new string[] {
                    (exist ? $"ALTER DATABASE [{databaseName}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE\r\n" +
                    $"                     DROP DATABASE IF EXISTS [{databaseName}]": ""),
               
                SQLTools.GetSQLCreateDatabaseExpr(databaseName)
                
                
                };


                new SqlCommand(
                    string.Join("\r\n", commands), conn).ExecuteNonQuery();
                result = true;
                // Points the builder, and therefore initialCS, at the new database so Migrate uses
                // it.
                csb.InitialCatalog = databaseName;
                
            }
            catch (Exception ex)
            {
                result = false;
                errorMigration.Add(new ErrorMigration("Create database " + databaseName  + " :" + ex.Message, MigrationErrorLevel.Critical, ex));
            }
            finally
            {
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }

            }
            return result;
        }
        /// <summary>
        /// Passes the connection string left by Create, userpath and the serial to Export, connects
        /// Export's events to this class's events and returns Export's result.
        /// </summary>
        public bool Migrate(string userpath)
        {
            Export migration = new Export(initialCS.ConnectionString, userpath, serial, userpath);
            migration.newTable += Export_newTable;
            migration.migrationFinished += Export_migrationFinished;
            migration.tableMigrationProgress += Export_tableMigrationProgress;
            migration.logEndTable += Export_LogEndTable;
            migration.logNewTable += Export_logNewTable;
            return migration.MigrateUsersDBFLike(keepOriginalFiles);
        }

        /// <summary>
        /// Export's finished notification comes out on exportMigrationStatus, the same event that
        /// carried start.
        /// </summary>
        private void Export_migrationFinished(object sender, object e)
        {
            exportMigrationStatus?.Invoke(sender, e);
        }

        /// <summary>
        /// These handlers only re-raise Export events with Export's sender and add no logging.
        /// </summary>
        public void Export_newTable(object sender, object e)
        {
            newTable?.Invoke(sender, e);
        }

        public void Export_logNewTable(object sender, object e)
        {
            logNewTable?.Invoke(sender, e);
        }
        

        public void Export_LogEndTable(object sender, object e)
        {
            logEndTable?.Invoke(sender, e);
        }

        public void Export_tableMigrationProgress(object sender, object e)
        {
            tableMigrationProgress?.Invoke(sender, e);
        }
    }
}
