// Description : class to create the Obdalin database (ObdalinClassic) for Obdalin V25

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data;
using System.IO;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Class;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// Sets up the shared ObdalinClassicDB database: the generic server login, the database role
    /// and user, the scripts, the saved connection settings, and the import of the .org files found
    /// in orgPath.
    /// </summary>
    public class ObdalinClassicDB
    {
        public enum Status { Initialized, Connecting, Server_Role_And_Generic_User, Database, Database_role, Scripts_And_Views, Save_Generic_Creadential, Migrate_Org_Files, Success, Error }

        /// <summary>
        /// Parsed once from the constructor's connection string. Start assigns this same builder
        /// object to cs, so the Other branch's switch to the master catalog also stays in this
        /// field afterwards.
        /// </summary>
        private SqlConnectionStringBuilder initialCS;
        private string orgPath;
        private bool forceOrgUpdate;
        private UsersAndRolesTools.TypeOfUser userUsed;
        /// <summary>
        /// Collects errors across every Start call and is never cleared, so a second run adds to
        /// the first run's errors.
        /// </summary>
        private List<ErrorMigration> errorMigration = new List<ErrorMigration>();

        /// <summary>
        /// This delegate type is named EventArgs, so inside this class that name refers to it and
        /// not to System.EventArgs. Both parameters are plain objects; Start passes the strings
        /// "start", "failed" or "completed".
        /// </summary>
        public delegate void EventArgs(object sender, object e);
        public event EventArgs logCheckedObdalinClassicDB;
        public event EventArgs tableMigrationProgress;
        public event EventArgs logNewTable;
        public event EventArgs logEndTable;
        public event EventArgs newTable;

        /// <summary>
        /// Start moves this through the enum in declaration order. After an early failure it holds
        /// Error, and the stage reached can be inferred from where the run stopped.
        /// </summary>
        public Status status { get; protected set; }

        /// <summary>
        /// When typeOfUser is None, the account kind is worked out from the connection string
        /// itself. Otherwise the caller's choice is used without checking it.
        /// </summary>
        public ObdalinClassicDB(string connectionString, string orgPath, bool forceOrgUpdate = false, UsersAndRolesTools.TypeOfUser typeOfUser = UsersAndRolesTools.TypeOfUser.None)
        {
            initialCS = new SqlConnectionStringBuilder(connectionString);
            this.orgPath = orgPath;
            this.forceOrgUpdate = forceOrgUpdate;
            this.status = Status.Initialized;
            if (typeOfUser != UsersAndRolesTools.TypeOfUser.None)
            {
                userUsed = typeOfUser;
            }
            else
            {
                userUsed = UsersAndRolesTools.CheckUserUsed(initialCS);
            }
        }
        /// <summary>
        /// Same as the main constructor, with forceOrgUpdate fixed to false.
        /// </summary>
        public ObdalinClassicDB(string connectionString, string orgPath, UsersAndRolesTools.TypeOfUser typeOfUser) : this(connectionString, orgPath, false, typeOfUser) { }

        // get all errors encountered during the conversion process
        public ErrorMigration[] GetErrors()
        {
            // Returns a snapshot array; errors added later do not appear in an array already
            // returned.
            return errorMigration.ToArray();
        }

        /// <summary>
        /// Runs the whole setup on one connection in a fixed order: pick credentials, create the
        /// database if absent, switch to it, check the role and user, run scripts, save the
        /// connection data, then import and grant each .org file. Returns true only if every step
        /// and every file import succeeded.
        /// </summary>
        public bool Start()
        {
            string sConnectionToUSeWithDatabase = "";
            if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "start");
            status = Status.Connecting;

            SqlConnectionStringBuilder cs = initialCS;

            bool mRet = false;

            SqlConnection conn = null;
            try
            {
                // Generic uses the given connection unchanged. Licence keeps the server but logs
                // in as the generic user with a password generated from the connection string.
                // Other connects as the given account to master to create or check the generic
                // login. Any other value leaves the string empty, so opening the connection below
                // throws and ends in the catch.
                switch (userUsed)
                {
                    case UsersAndRolesTools.TypeOfUser.Generic:
                        sConnectionToUSeWithDatabase = cs.ConnectionString;
                        break;

                    case UsersAndRolesTools.TypeOfUser.Licence:
                        // create database and user with password for serial
                        SqlConnectionStringBuilder csLic = new SqlConnectionStringBuilder(cs.ConnectionString) { UserID = UsersAndRolesTools.GenericUserName, InitialCatalog="master", Password = UsersAndRolesTools.GetGeneratePassword(cs.ConnectionString) };
                        sConnectionToUSeWithDatabase = csLic.ConnectionString;
                        break;

                   case UsersAndRolesTools.TypeOfUser.Other:
                        cs.InitialCatalog = "master";
                        conn = new SqlConnection(cs.ConnectionString);
                        conn.Open();
                        status = Status.Server_Role_And_Generic_User;
                        (bool succes, string message) checkGenericServerUser = UsersAndRolesTools.CheckObdalinGenericServerUser(conn);
                        if (!checkGenericServerUser.succes)
                        {
                            status = Status.Error;
                            errorMigration.Add(new ErrorMigration(checkGenericServerUser.message, MigrationErrorLevel.Critical, new Exception(checkGenericServerUser.message)));
                            if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
                            // Early returns skip the final status block, but the finally still
                            // closes the connection.
                            return false;
                        }
                        sConnectionToUSeWithDatabase = checkGenericServerUser.message;
                        // Closed here because conn is replaced on the next lines by a connection
                        // using the chosen credentials.
                        conn.Close();
                        break;
                }

                // From here on cs holds the credentials chosen above, and its UserID is the one
                // given database rights and saved by OrgXml.
                cs = new SqlConnectionStringBuilder(sConnectionToUSeWithDatabase);

                conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                status = Status.Database;
                if (!Obdalin.Database.Class.SQLClass.DatabaseExists(cs.ConnectionString, "ObdalinClassicDB"))
                {
                    Exception createException;
                    // createException is only read when this call returns false.
                    if (!SQLTools.SqlExecuteNonQuery(SQLTools.GetSQLCreateDatabaseExpr("ObdalinClassicDB"), conn, null, out createException))
                    {
                        status = Status.Error;
                        errorMigration.Add(new ErrorMigration(createException.Message, MigrationErrorLevel.Critical, createException));
                        if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
                        return false;
                    }
                }
                // Role, scripts and table checks below all run inside ObdalinClassicDB, so the
                // connection must point there first.
                conn.ChangeDatabase("ObdalinClassicDB");

                status = Status.Database_role;
                (bool succes, string? message) checkRoleDatabase = UsersAndRolesTools.checkObdalinDatabaseRoleAndUser(conn, "ObdalinClassicDB", cs.UserID);
                if (!checkRoleDatabase.succes)
                {
                    status = Status.Error;
                    errorMigration.Add(new ErrorMigration(checkRoleDatabase.message, MigrationErrorLevel.Critical, new Exception(checkRoleDatabase.message)));
                    if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
                    return false;
                }

                List<ErrorMigration> lErr = new List<ErrorMigration>();
                status = Status.Scripts_And_Views;
                // Failures from each script are added to lErr. They are joined into one exception
                // instead of being added to errorMigration here.
                if (!GenericTools.CreateSqlScript(GenericTools.GetScriptsArray("WBCDB"), conn, ref lErr))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (ErrorMigration? err in lErr)
                    {
                        sb.AppendLine(err.description);
                    }
                    if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
                    // Thrown inside the try, so the catch below records the joined text as one
                    // critical error and the run ends with false.
                    throw new Exception(sb.ToString());
                }

                status = Status.Save_Generic_Creadential;
                OrgXml orgXml = new OrgXml(orgPath);
                // Stores the server, user, password and integrated-security flag from the chosen
                // credentials in the org data under orgPath. A false result stops the run with the
                // OrgXml error text.
                if (!orgXml.InitializeOrgData(orgPath, cs.DataSource, cs.UserID, cs.Password, cs.IntegratedSecurity))
                {
                    status = Status.Error;
                    errorMigration.Add(new ErrorMigration(orgXml.lastErrorMessage, MigrationErrorLevel.Critical, new Exception(orgXml.lastErrorMessage)));
                    if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
                    return false;
                }
                status = Status.Migrate_Org_Files;
                // Only .org files directly in orgPath are taken, not subfolders.
                string[] orgFiles = Directory.GetFiles(orgPath, "*.org", SearchOption.TopDirectoryOnly);
                // Unless forced, files whose names already exist as tables are dropped, so only
                // new tables are imported. With forceOrgUpdate every file is imported again.
                if (!forceOrgUpdate)
                {
                    // check existing tables
                    SqlCommand comd = new SqlCommand("SELECT [name] FROM sys.tables ", conn);
                    using (SqlDataReader sqldata = comd.ExecuteReader())
                    {
                        List<String> toCheckAgain = orgFiles.ToList();
                        while (sqldata.Read())
                        {
                            // Compares the whole file name, extension included, without case. A
                            // file "C:\org\CLIENTS.ORG" is removed from the list by a table named
                            // "clients.org", but not by one named "CLIENTS".
                            int index = toCheckAgain.FindIndex(x => Path.GetFileName(x).Equals(sqldata.GetString(0), StringComparison.InvariantCultureIgnoreCase));
                            if (index > -1)
                            {
                                // Removes only the first match, which is enough because file names
                                // in one folder are unique.
                                toCheckAgain.RemoveAt(index);
                            }
                        }
                        orgFiles = toCheckAgain.ToArray();
                    }
                }


                // Set before the loop so that an empty file list counts as success.
                mRet = true;
                if (orgFiles.Length > 0)
                {
                    Export export = new Export("", "0", "", orgPath, "", keepOriginalFile: true);
                    // Export's events are relayed through the handlers at the end of this class to
                    // this object's subscribers.
                    export.newTable += new Export.EventArgs(Export_newTable);
                    export.logNewTable += new Export.EventArgs(Export_logNewTable);
                    export.logEndTable += new Export.EventArgs(Export_LogEndTable);
                    export.tableMigrationProgress += new Export.EventArgs(Export_tableMigrationProgress);
                    export.timerElaspeTime = 10; // time between each log, after the tool send status progress
                    // Bulk imports reuse the open connection, which already points at
                    // ObdalinClassicDB.
                    export.InitBulkConnection(conn);

                    List<string> l = new List<string>();
                    bool importFailed = false;
                    foreach (string orgfile in orgFiles)
                    {
                        // The table is named after the upper-cased file name including its
                        // extension. For example, "BankCode_For_Iban.org" becomes
                        // "BANKCODE_FOR_IBAN.ORG".
                        string tableName = Path.GetFileName(orgfile).ToUpper();
                        // A failed import is recorded and skips that file's grants, and the loop
                        // goes on. Any failed file makes the final result false.
                        mRet = export.MigrateTable(orgfile, tableName);
                        if (!mRet)
                        {
                            importFailed = true;
                            errorMigration.Add(new ErrorMigration("Cannot import " + tableName, MigrationErrorLevel.Critical, new Exception("Cannot import " + tableName)));
                        }
                        // Rights are granted only after a successful import. Unlike an import
                        // failure, a failed grant stops the whole run at once.
                        if (mRet)
                        {
                            // The list is reused for every file, so it is cleared before each
                            // table's nine permissions are added.
                            l.Clear();
                            // The escaped name is put inside brackets. For CLIENTS.ORG this gives
                            // "ON [dbo].[CLIENTS.ORG]", and each permission line is prefixed to
                            // it.
                            string on = "ON [dbo].[" + UsersAndRolesTools.EscapeSqlIdentifier(tableName) + "]";
                            l.Add("ALTER " + on);
                            l.Add("CONTROL " + on);
                            l.Add("DELETE " + on);
                            l.Add("INSERT " + on);
                            l.Add("REFERENCES " + on);
                            l.Add("SELECT " + on);
                            l.Add("UPDATE " + on);
                            l.Add("VIEW CHANGE TRACKING " + on);
                            l.Add("VIEW DEFINITION " + on);
                            // Rights are granted to the database role, not to a login, so every
                            // member of ZALRINEX-GeneralDatabase-DatabaseRole can use the new table.
                            mRet = UsersAndRolesTools.GrantTo(conn, "ZALRINEX-GeneralDatabase-DatabaseRole", l.ToArray<string>());

                            if (!mRet)
                            {
                                status = Status.Error;
                                errorMigration.Add(new ErrorMigration("Cannot grant rights " + on, MigrationErrorLevel.Critical, new Exception("Cannot grant rights " + on)));
                                if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
                                return false;
                            }
                        }
                        // The upper-cased name still matches here because the comparison ignores
                        // case.
                        if(tableName.Equals("BankCode_For_Iban.org", StringComparison.InvariantCultureIgnoreCase))
                        {
                            DefTable defTable = export.GetDefTableFromDbf(orgfile, tableName);

                            // The table definition read from the file gets its index list replaced
                            // with the single index CODEBIC. That index is then created on the
                            // imported table.
                            defTable.indexes = new DefDbfIndex[]   {
                                new DefDbfIndex("CODEBIC", @"iif (.not. deleted(), COUNTRY + NUMBERBNK, SPACE(5))", "", true, false, false, false)
                            };
                            export.CreateIndexes(defTable);
                        }
                    }
                    // A later successful file sets mRet back to true. For example, if file A fails
                    // and file B imports and grants, mRet is true after the loop, and this line
                    // turns it back to false.
                    if (importFailed) mRet = false;
                }   
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including the script failure thrown earlier,
                // ends here. The run then counts as failed.
                mRet = false;
                errorMigration.Add(new ErrorMigration(ex.Message, MigrationErrorLevel.Critical, ex));
                if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
            }
            finally
            {
                // conn can still be null if an exception happened before any connection was
                // created.
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }

            // Only reached by runs that did not return early. It sets the final status and sends
            // "completed" or "failed" to listeners.
            if (mRet)
            {
                this.status = Status.Success;
                if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "completed");
            }
            else
            {
                this.status = Status.Error;
                if (logCheckedObdalinClassicDB != null) logCheckedObdalinClassicDB(this, "failed");
            }
            return mRet;
        }


        /// <summary>
        /// Relays Export's event unchanged, so subscribers receive the Export object as sender and
        /// not this class. The three handlers below work the same way.
        /// </summary>
        public void Export_newTable(object sender, object e)
        {
            if (newTable != null)
                newTable(sender, e);
        }

        public void Export_logNewTable(object sender, object e)
        {
            if (logNewTable != null) logNewTable(sender, e);
        }

        public void Export_LogEndTable(object sender, object e)
        {
            if (logEndTable != null) logEndTable(sender, e);
        }

        public void Export_tableMigrationProgress(object sender, object e)
        {
            if (tableMigrationProgress != null) tableMigrationProgress(sender, e);
        }
    }
}
