// Description : class to create the licence database (ZALRINEX_LIC_<serial>) and migrate the user files

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Class;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// Creates the per-licence database ZALRINEX_LIC_&lt;serial&gt; and imports that licence's user
    /// files into it.
    /// </summary>
    public class ObdalinLicenceDB
    {
        public enum Status { Initialized, Connecting,  Server_Role_And_Licence_User, Database, Database_role, Scripts_And_Views, Migrate_Users_Files, Success, Error }
        
        /// <summary>
        /// Create changes this builder through its cs alias, and Migrate reads whatever state
        /// Create left in it.
        /// </summary>
        private SqlConnectionStringBuilder initialCS;
        /// <summary>
        /// Used in the database name ZALRINEX_LIC_&lt;serial&gt; and the login name
        /// ZALRINEX_&lt;serial&gt;, and mixed into the licence password.
        /// </summary>
        private string serial;
        /// <summary>
        /// Migrate passes this flag on to Export.MigrateUsersDBFLike.
        /// </summary>
        private bool keepOriginalFiles;
        private List<ErrorMigration> errorMigration = new List<ErrorMigration>();

        public delegate void EventArgs(object sender, object e);
        public event EventArgs tableMigrationProgress;
        public event EventArgs logNewTable;
        public event EventArgs logEndTable;
        public event EventArgs newTable;
        /// <summary>
        /// Create raises it with "start", and during Migrate it is re-raised from Export's
        /// migrationFinished event.
        /// </summary>
        public event EventArgs exportMigrationStatus;

        public Status status { get; protected set; }

        /// <summary>
        /// Only stores the arguments; no connection is opened until Create runs.
        /// </summary>
        public ObdalinLicenceDB(string connectionString, string serial, bool keepOriginalFiles = false)
        {
            this.initialCS = new SqlConnectionStringBuilder(connectionString);
            this.status = Status.Initialized;
            this.serial = serial;
            this.keepOriginalFiles = keepOriginalFiles;
        }

        // get all errors encountered during the conversion process
        public ErrorMigration[] GetErrors()
        {
            return errorMigration.ToArray();
        }

        /// <summary>
        /// Drops any existing licence database and creates it again, so on success the database is
        /// newly created whatever existed before. If the existence check, the drop or the create
        /// throws, Create returns false and records a critical error.
        /// </summary>
        public bool Create()
        {
            if (exportMigrationStatus != null) exportMigrationStatus(this, "start");
            status = Status.Connecting;

            SqlConnection conn = null;
            
            // cs is initialCS itself, so every change made below persists in the field.
            SqlConnectionStringBuilder cs = initialCS;
            // For example, serial "A1B2C3D4" gives the database name "ZALRINEX_LIC_A1B2C3D4".
            string dbName = "ZALRINEX_LIC_" + serial;

            // With integrated security or the generic login, the caller's connection is opened
            // only long enough to read the server name. The licence password is derived from that
            // name and the serial, and all further work uses the licence login ZALRINEX_<serial>.
            if(cs.IntegratedSecurity|| cs.UserID == "ZALRINEX_GENERIC")
            {
                conn = new SqlConnection(cs.ConnectionString);
                conn.Open();

                cs.IntegratedSecurity = false;
                cs.UserID = "ZALRINEX_" + serial;
                // Computed before Close, because GetGeneratePassword queries @@SERVERNAME on this
                // open connection.
                cs.Password = UsersAndRolesTools.GetGeneratePassword(conn, serial);
                conn.Close();
            }
            // The existence check runs against the licence catalog. InitialCatalog is then reset
            // to master for the drop and the create, because SQL Server cannot drop a database
            // that the command's own connection is using.
            cs.InitialCatalog = dbName;
            bool mRet = false;
            try
            {
                bool isDb = Obdalin.Database.Class.SQLClass.DatabaseExists(cs.ConnectionString, dbName);
                cs.InitialCatalog = "master";
                conn = new SqlConnection(cs.ConnectionString);
                conn.Open();
                string dbIdentifier = UsersAndRolesTools.EscapeSqlIdentifier(dbName);
                // SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions and rolls back
                // their open transactions so that the DROP is not blocked. The database name is
                // escaped for use inside brackets.
                string createQuery = (isDb ? $@"ALTER DATABASE [{dbIdentifier}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE
                                                     DROP DATABASE IF EXISTS [{dbIdentifier}]" : "") + @"
                                        " + SQLTools.GetSQLCreateDatabaseExpr(dbName);
                SqlCommand createCmd = new SqlCommand(createQuery, conn);
                createCmd.ExecuteNonQuery();
                mRet = true;
                // Set only after a successful create, so Migrate connects to the new database.
                // After a failure, initialCS keeps master as its catalog.
                cs.InitialCatalog = dbName;
            }
            catch (Exception ex)
            {
                mRet = false;
                errorMigration.Add(new ErrorMigration("Create database " + dbName + " :" + ex.Message, MigrationErrorLevel.Critical, ex));
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            return mRet;
        }

        /// <summary>
        /// Relies on Create having run first: initialCS then holds the licence login and the
        /// ZALRINEX_LIC_ catalog.
        /// </summary>
        public bool Migrate(string userpath)
        {
            // Export receives the connection string left by Create, the serial, and userpath in
            // two argument positions.
            Export export = new Export(initialCS.ConnectionString, userpath, this.serial, userpath);
            export.newTable += new Export.EventArgs(Export_newTable);
            export.migrationFinished += new Export.EventArgs(Export_migrationFinished);
            export.tableMigrationProgress += new Export.EventArgs(Export_tableMigrationProgress);
            export.logEndTable += new Export.EventArgs(Export_LogEndTable);
            export.logNewTable += new Export.EventArgs(Export_logNewTable);
            // Returns Export's own result directly; failures during this step are not added to
            // errorMigration.
            return export.MigrateUsersDBFLike(keepOriginalFiles);
        }

        /// <summary>
        /// Re-raised as exportMigrationStatus with Export's sender and payload.
        /// </summary>
        void Export_migrationFinished(object sender, object e)
        {
            if (exportMigrationStatus != null)
                exportMigrationStatus(sender, e);
        }

        /// <summary>
        /// Like the other handlers, this raises the event with Export as the sender.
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
