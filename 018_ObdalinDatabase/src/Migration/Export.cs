/*
 * Copies the DBF tables of one data folder, read through an ADS source connection, into a newly
 * created SQL Server database with SqlBulkCopy. Start drives the whole run: it reads a few PARAM
 * settings, checks the licence, recreates the database and calls MigrateTable for each selected
 * file. MigrateTable builds a DefTable, creates the SQL table and its indexes (or a view for
 * PARAM), then loops FillDataTableFromDbf and WriteToServer in batches of maxRead rows. The
 * methods share state through fields: the source handle, the open sqlConnection, the current
 * bulkImport and actualTable, which the timer and row-copied handlers read for progress. Errors
 * are added to errorList instead of being thrown, and the count of Critical entries decides
 * whether Start writes folder.data, updates users and backs up and deletes the source files.
 */
using Obdalin.Database;
using Obdalin.Database.Sql;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Principal;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Ads;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// Each instance holds the state of one migration: the current table, the bulk copier, the open
    /// SQL connection and an error list that only grows. The methods below are therefore called on
    /// one instance in sequence.
    /// </summary>
    [ComVisible(false)]
    public class Export
    {
        /// <summary>
        /// The text GetDate returns for a blank date in the DD/MM/YYYY format set by the
        /// constructors: two spaces, slash, two spaces, slash, four spaces. GetData turns it into
        /// null.
        /// </summary>
        private const string EMPTY_DATE = "  /  /    ";

        /// <summary>
        /// The source database. Every constructor sets the DD/MM/YYYY date format, which GetData's
        /// day/month/year split relies on. Start sets this field to null in its finally block, so
        /// an instance cannot run Start a second time.
        /// </summary>
        internal Database.Interfaces.IDatabase DBSource;
        /// <summary>
        /// Set only by the constructor that takes a SqlDatabase. AppendTable reads the destination
        /// table definition from it.
        /// </summary>
        private SqlDatabase DBDest;
        /// <summary>
        /// Opened by InitBulkConnection. Every CREATE, ALTER, COUNT and bulk write in this class
        /// runs on it, so it must be open before MigrateTable, AppendTable or the index methods are
        /// called.
        /// </summary>
        private SqlConnection sqlConnection;
        /// <summary>
        /// Start replaces this twice: first with the string returned by the licence check, then
        /// with the final string that points at the new database.
        /// </summary>
        private string connectionString;
        private string serialNumber;
        /// <summary>
        /// True only with the users constructor. It turns off MigrateTable's table-name check.
        /// </summary>
        private bool migrateUsers;
        /// <summary>
        /// Filled by Connect26 in the first and third constructors, and used for OpenTable and the
        /// final Disconnect. connectToDBF declares a local variable with the same name and does not
        /// touch this field.
        /// </summary>
        internal int adsConnectHdl;
        /// <summary>
        /// InitSQLBulkCopy creates a new instance for each migrated table. AppendTable reuses
        /// whichever instance exists and resets its target and mappings.
        /// </summary>
        private SqlBulkCopy bulkImport;
        /// <summary>
        /// The table being migrated. Progress handlers and FillDataTableFromDbf read it directly,
        /// so MigrateTable must assign it before any reading or bulk copy starts.
        /// </summary>
        private DefTable actualTable;

        public string usersPath { get; private set; }
        public string dataPath { get; private set; }
        public string destPath { get; private set; }
        /// <summary>
        /// Holds the computed database name plus "_" and the serial number once the first
        /// constructor has run.
        /// </summary>
        public string sqlDatabaseName { get; private set; }
        public string folderName { get; private set; }
        /// <summary>
        /// The database name before the serial suffix is added. It names the destination folder
        /// under destPath and is the CODESOC value that UpdateUsers writes.
        /// </summary>
        public string sqlFolderName { get; private set; }

        /// <summary>
        /// Returns a snapshot copy, so later errors do not show up in an array already handed out.
        /// </summary>
        public ErrorMigration[] errorsArray
        {
            get { return errorList.ToArray(); }
        }

        public string LastError
        {
            // The description of the most recently added error, or an empty string when nothing
            // has been logged.
            get
            {
                if (errorList.Count > 0)
                    return errorList.ElementAt(errorList.Count - 1).description;
                return "";
            }
        }

        /// <summary>
        /// These events use the nested EventArgs delegate (sender, object), not System.EventArgs.
        /// The payload is the file path for newTable and the log events, a decimal percentage for
        /// progress, and for migrationFinished either the error array or the string "failed".
        /// </summary>
        public event EventArgs newTable;
        public event EventArgs tableMigrationProgress;
        public event EventArgs migrationFinished;
        public event EventArgs logNewTable;
        public event EventArgs logEndTable;

        /// <summary>
        /// Maximum rows read into the DataTable per pass, and the bulk copy BatchSize for large
        /// tables. It also sets the progress interval: with 50000, notifications come every 500
        /// rows.
        /// </summary>
        public int maxRead = 50000;
        /// <summary>
        /// Interval in milliseconds for the timers created by Start, MigrateTable and
        /// MigrateUsersDBFLike.
        /// </summary>
        public int timerElaspeTime = 500;
        private string csvSeparate = ";";
        /// <summary>
        /// Shared by every method and passed by ref to CreateSqlScript. It is never cleared, so
        /// errors from earlier calls still count toward Start's result.
        /// </summary>
        private List<ErrorMigration> errorList = new List<ErrorMigration>();
        public int notifybulkafter = 100;

        #region Public functions

        // This Constructor is for ObdalinDBMigration
        /// <summary>
        /// Migrate a obdalin ADS database to a Obdalin SQL database
        /// </summary>
        /// <param name="usersPath">Path for users.dbf</param>
        /// <param name="serialNumber">Valide serialnumber</param>
        /// <param name="folderName">folder name of obdalin ADS database</param>
        /// <param name="dbfPath">path of obdalin ADS database</param>
        /// <param name="connectionString">SQL connectionString</param>
        /// <param name="copyFolder"> if it is true, a copy of folder it will make default is true</param>
        /// <param name="destinationPath">if is is null or WhiteSpace default value is the parent path of folder</param>
        public Export(string usersPath, string serialNumber, string folderName, string dbfPath, string connectionString, bool copyFolder = true, string destinationPath = null, string databaseName = "")
        {

            // Sets the current thread's culture to invariant, so int.Parse in GetData and Start,
            // and the number formatting in messages, behave the same on every machine.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            this.folderName = folderName;
            this.serialNumber = serialNumber;
            this.usersPath = usersPath;
            dataPath = dbfPath;

            // This constructor always reads through an AdsDatabase rooted at the folder path.
            DBSource = new AdsDatabase();
            DBSource.pathName = dbfPath;
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            // With deleted records hidden here, MigrateTable must switch ShowDeleted to 1 around
            // its read loop and back to 0 afterwards.
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);

            // An empty or blank databaseName falls back to the folder name.
            if (String.IsNullOrWhiteSpace(databaseName))
                databaseName = this.folderName;

            this.sqlDatabaseName = GenericTools.computeSQLDataBaseName(dbfPath, databaseName);

            // With no destination given, the parent of the data folder is used; for example,
            // dbfPath C:\Data\F1 gives destPath C:\Data.
            if (String.IsNullOrEmpty(destinationPath))
                this.destPath = Directory.GetParent(dataPath).FullName;
            else
                this.destPath = destinationPath;

            // The single & evaluates both sides. PadLeft(15) only adds leading spaces, which Trim
            // removes again, so the net effect is just the prefix: "F1" becomes "SQL-F1".
            if (folderName.Equals(this.sqlDatabaseName) & copyFolder)
                this.sqlDatabaseName = ("SQL-" + this.sqlDatabaseName).PadLeft(15).Trim();

            // Captured before the serial suffix, so the folder name and CODESOC stay free of it.
            this.sqlFolderName = this.sqlDatabaseName;

            // For example, "SQL-F1" with serial "S1" gives the database name "SQL-F1_S1".
            this.sqlDatabaseName = this.sqlDatabaseName + "_" + (this.serialNumber.ToString());

            this.connectionString = connectionString;

            // Connects to the local server named by the root of the Windows directory's drive (for
            // example "C:\"). If the windir variable is missing, it uses the root of the
            // application base directory.
            DBSource.Connect26(new System.IO.DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine) ?? AppDomain.CurrentDomain.BaseDirectory).Root.Name, (int)ServerConnexionType.LOCAL_SERVER, ref adsConnectHdl);
        }

        /// <summary>
        /// Copy a dbf database into a sql database  using the same fields
        /// </summary>
        /// <param name="_sqlDB">Sql database path</param>
        /// <param name="source">Dbf Database path</param>
        public Export(SqlDatabase _sqlDB, Database.Interfaces.IDatabase source)
        {
            // The caller's source is used as given, and no Connect call is made. sqlConnection is
            // not set here, so InitBulkConnection must be called before AppendTable.
            DBSource = source;

            // Init Dbf database options
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            DBDest = _sqlDB;
        }

        /// <summary>
        /// Used for migrating users tables. The source path becomes the directory of usersPath,
        /// while destinationPath is stored in destPath, which MigrateUsersDBFLike opens as the
        /// users table file itself.
        /// </summary>
        public Export(string connectionString, string destinationPath, string serialnumber, string usersPath)
        {
            DBSource = null;
            DBSource = new AdsDatabase();
            DBSource.pathName = Path.GetDirectoryName(usersPath);

            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            DBSource.Connect26(new System.IO.DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine) ?? AppDomain.CurrentDomain.BaseDirectory).Root.Name, (int)ServerConnexionType.LOCAL_SERVER, ref adsConnectHdl);

            this.connectionString = connectionString;
            this.destPath= destinationPath;
            this.serialNumber = serialnumber;
            // An empty folder name makes GetTableNameFromDbfFile skip prefix stripping. Because
            // EndsWith("") is true, it also skips subfolder prefixing.
            this.folderName = "";

            // Only copy users.dbf file
            this.migrateUsers = true;

        }


        /// <summary>
        /// Looks through the tables open on a connection for one whose full path matches
        /// tableFullPath, ignoring case. It returns the first matching handle, or 0 when none
        /// matches. Room is made for 99 handles, and GetAllTable updates nbTables to the real
        /// count.
        /// </summary>
        internal int getTableHandleFromFullPath(Obdalin.Database.Interfaces.IDatabase db, string tableFullPath, int hConnection=0)
        {
            int[] hTables;
            int nbTables = 99;
            int hTable = 0;

            hTables = new int[nbTables];

            db.GetAllTable(ref nbTables, ref hTables, hConnection);

            for (int tbl = 0; tbl <= nbTables - 1; tbl++)
            {
                int tableLen = 255;
                // The buffer is pre-filled with 255 spaces. GetTableFileName writes the path and
                // sets tableLen to its real length, which the Substring below cuts to.
                string tableName = new string(' ', tableLen);
                db.GetTableFileName(hTables[tbl], (int)TableFileNameOptions.ADS_FULLPATHNAME, ref tableName, ref tableLen);

                if (tableName.Substring(0, tableLen).Equals(tableFullPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    hTable = hTables[tbl];
                    break;
                }
            }

            return hTable;
        }

        /// <summary>
        /// Finds or opens the server connection, then reuses the table if it is already open there,
        /// or opens it shared or exclusive. manualyCloseDB tells the caller it must close what this
        /// opened. The return value is the last ADS return code, where 0 means success.
        /// </summary>
        internal int connectToDBF(string serverName, string fileToCopy, string filter, ref int handleSource, ref bool manualyCloseDB, ref int hIndexSource, bool openInExclusif = false)
        {

            int rc = 9999;
            int adsConnectHdl = -1;
            handleSource = 0;

            // A nonzero code means no existing connection was found, so a new one is made. Any
            // failure there is returned before touching the table.
            rc = DBSource.FindConnection25(serverName, ref adsConnectHdl);

            if (rc != 0)
                rc = DBSource.Connect26(serverName, (int)ServerConnexionType.LOCAL_SERVER, ref adsConnectHdl);

            if (rc != 0)
            {
                return rc;
            }

            // A handle of 0 means the table is not open on that connection yet.
            handleSource = getTableHandleFromFullPath(DBSource, fileToCopy, adsConnectHdl);

            if (handleSource == 0)
            {
                manualyCloseDB = true;

                // ADS_SHARED=4, ADS_EXCLUSIVE=1 
                rc = DBSource.OpenTable(adsConnectHdl, fileToCopy, "", (int)AdsTableTypeOptions.ADS_CDX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, openInExclusif ? (int)AdsOpenTableOptions.ADS_EXCLUSIVE : (int)AdsOpenTableOptions.ADS_SHARED, ref handleSource);
                if (rc != 0)
                {
                    // something is wrong
                    return rc;
                }
            }
            // no filter, like equipos
            if (!string.IsNullOrEmpty(filter))
            {
                if (handleSource != 0)
                {
                    DefDbfIndex[] indexes = GetIndexesInfo(handleSource, DBSource);
                    if (rc == 0 && indexes != null && indexes.Length > 0)
                    {
                        DBSource.GetIndexHandle(handleSource, indexes[0].name, ref hIndexSource);
                        DBSource.GotoTop(hIndexSource);
                        // The SetFilter result becomes the return value. The second GotoTop moves
                        // the index cursor onto the first record that passes the new filter.
                        rc = DBSource.SetFilter(handleSource, filter);
                        DBSource.GotoTop(hIndexSource);
                    }
                    else
                        DBSource.GotoTop(handleSource);
                }
            }

            return rc;
        }

        /// <summary>
        ///  Create Connection for bulk import
        /// </summary>
        internal void InitBulkConnection(string cs)
        {
            // Wraps the string in a new SqlConnection and delegates to the overload below.
            InitBulkConnection(new SqlConnection(cs));
        }

        /// <summary>
        /// Stores the connection even when Open fails. The failure is logged as Critical instead of
        /// thrown, so callers see it only through errorList and the later SQL errors. A connection
        /// that is already open is left as it is.
        /// </summary>
        internal void InitBulkConnection(SqlConnection sqlConnect)
        {

            try
            {
                sqlConnection = sqlConnect;

                if (sqlConnect.State != ConnectionState.Open)
                    sqlConnection.Open();
            }
            catch (SqlException sqlex)
            {
                errorList.Add(new ErrorMigration("InitBulkConnection : " + sqlex.Message, MigrationErrorLevel.Critical, sqlex));
            }
            catch (Exception ex)
            {
                errorList.Add(new ErrorMigration("InitBulkConnection : " + ex.Message, MigrationErrorLevel.Critical, ex));
            }
        }

        /// <summary>
        /// Must run after actualTable is set. For a table of 20000 rows, NotifyAfter is 200 and
        /// BatchSize is 20001. For 120000 rows, both come from maxRead: NotifyAfter 500, BatchSize
        /// 50000. Under 100 rows, NotifyAfter is 0, which SqlBulkCopy treats as no notifications.
        /// </summary>
        private void InitSQLBulkCopy()
        {
            bulkImport = null;
            bulkImport = new SqlBulkCopy(sqlConnection);
            bulkImport.BulkCopyTimeout = 240;
            // set notify
            bulkImport.NotifyAfter = (actualTable.rowCount < maxRead) ? actualTable.rowCount / 100 : maxRead / 100;
            bulkImport.SqlRowsCopied += BulkImport_SqlRowsCopied;
            // Brackets keep names with spaces or a backslash valid; GetTableNameFromDbfFile can
            // produce names like SUB\CLIENT.
            bulkImport.DestinationTableName = "[" + actualTable.name + "]";
            bulkImport.BatchSize = (actualTable.rowCount < maxRead) ? actualTable.rowCount + 1 : maxRead;
        }

        /// <summary>
        ///  Migrate a table
        /// </summary>
        /// <param name="file">File path</param>
        internal bool MigrateTable(string file, string tableNewName = "")
        {

            // Returns false only when CreateTable fails. A rejected name, a table without fields,
            // failed batches and caught exceptions are all logged to errorList, and the method
            // still returns true, so Start counts the file as migrated.
            System.Timers.Timer t = new System.Timers.Timer(timerElaspeTime);
            t.Elapsed += Timer_Elapsed;
            t.AutoReset = true;

            newTable?.Invoke(this, file);
            logNewTable?.Invoke(this, file);

            try
            {
                // Opens the source file and builds the DataTable columns, field list and index
                // list that the rest of this method relies on.
                actualTable = GetDefTableFromDbf(file, tableNewName);

                // Names containing a dot are rejected unless they end in .org or .old, and so are
                // empty names; the check is skipped for users migrations. For example, DATA.BAK is
                // rejected while client.old, which keeps its extension, is accepted.
                if (((actualTable.name.Contains('.') && !(actualTable.name.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) || actualTable.name.EndsWith(".old", StringComparison.InvariantCultureIgnoreCase))) ||
                    String.IsNullOrEmpty(actualTable.name)) && !migrateUsers)
                {
                    errorList.Add(new ErrorMigration("Invalid table name : '" + actualTable.name + "' for file " + file, MigrationErrorLevel.Warning, new Exception(". is not allowed for a table name")));
                }
                else if (actualTable.fields.Length == 0)
                {
                    errorList.Add(new ErrorMigration("table " + actualTable.name + " have not field description", MigrationErrorLevel.Warning, new Exception("table have not field description")));
                }
                else
                {
                    // Sized from actualTable.rowCount, so it must come after the table definition
                    // is built.
                    InitSQLBulkCopy();

                    // add columnMapping
                    foreach (DataColumn colDatatable in actualTable.dataTable.Columns)
                    {
                        // Source and destination columns are mapped by name, because the SQL table
                        // is created from the same field list; a field of an unmapped type
                        // (object column) gets no SQL column.
                        if (colDatatable.DataType != typeof(object))
                            bulkImport.ColumnMappings.Add(new SqlBulkCopyColumnMapping(colDatatable.ColumnName, colDatatable.ColumnName));
                    }

                    // If the SQL table cannot be created, the method returns false before any rows
                    // are read.
                    if (!CreateTable(actualTable))
                    {
                        return false;
                    }
                    else
                    {                    // create all index - Computing fields
                        // The PARAM table gets an indexed view; every other table gets computed
                        // index columns on the table itself.
                        if (actualTable.name.Equals("PARAM", StringComparison.CurrentCultureIgnoreCase))
                        {
                            CreateViewFromTable(actualTable);
                        }
                        else
                        {
                            CreateIndexes(actualTable);
                        }
                        // Shows deleted records so the cursor steps through every physical record.
                        // FillDataTableFromDbf skips deleted ones itself while keeping actualRow
                        // equal to the record number it resumes from.
                        DBSource.ShowDeleted(1);
                        // Each pass reads up to maxRead rows and writes them. A failed batch is
                        // logged and the loop moves on to the next one, until FillDataTableFromDbf
                        // sets eof.
                        while (!actualTable.eof)
                        {
                            // populate data
                            FillDataTableFromDbf(actualTable);
                            try
                            {
                                // copy datable into sql
                                bulkImport.WriteToServer(actualTable.dataTable);
                            }
                            catch (Exception e)
                            {
                                // The start of the failing range is rowsMigrated minus maxRead,
                                // floored at 0. With 120000 rows reported, the message shows
                                // 70000@120000. rowsMigrated grows only in NotifyAfter steps from
                                // the row-copied handler.
                                int errrorRow = (actualTable.rowsMigrated - maxRead) < 0 ? 0 : actualTable.rowsMigrated - maxRead;
                                errorList.Add(new ErrorMigration($"Table {actualTable.name} in batch row {errrorRow}@{actualTable.rowsMigrated} : {e.Message} => check dbf fields values", MigrationErrorLevel.Critical, e));
                            }
                        }
                        DBSource.ShowDeleted(0);

                        // Doubles any ']' in the name so it stays inside the brackets. A null
                        // scalar becomes -1, which then fails the comparison below.
                        int rowCountTableMigrate = int.Parse(new SqlCommand("SELECT COUNT(*) FROM [" + actualTable.name.Replace("]", "]]") + "]", sqlConnection).ExecuteScalar()?.ToString() ?? "-1");
                        int rowCountExtracted = 0;
                        // Taken after ShowDeleted is back to 0 and with filters respected, giving
                        // the source count that the SQL row count is checked against.
                        if (DBSource.GetRecordCount(actualTable.adsHandle, (int)FilterOption.ADS_RESPECTFILTERS, ref rowCountExtracted) != 0)
                            errorList.Add(new ErrorMigration($"Cannot get record count for {actualTable.name}", MigrationErrorLevel.Critical, null));

                        // A mismatch is Critical, so it stops Start's post-migration steps.
                        if (rowCountTableMigrate != rowCountExtracted)
                        {
                            errorList.Add(new ErrorMigration($"Count table {actualTable.name} in SQL database is not equals with table export counter ({rowCountTableMigrate}/{rowCountExtracted}), try a reorg before migrate this folder", MigrationErrorLevel.Critical, null));
                        }

                    }
                }

                // The folder's _param.dbf stays open because Start opened it exclusively. It is
                // released by CloseAllTables in Start's finally block.
                if ((actualTable.adsHandle > 0) && !file.EndsWith("_param.dbf", StringComparison.InvariantCultureIgnoreCase))
                    DBSource.CloseTable(actualTable.adsHandle);

            }
            catch (Exception ex)
            {
                // Restores hidden deleted records if an exception left the read loop with
                // ShowDeleted at 1.
                DBSource.ShowDeleted(0);
                // Log this error
                errorList.Add(new ErrorMigration($"{file} : {ex.Message}", MigrationErrorLevel.Critical, ex));
            }

            t.Stop();
            logEndTable?.Invoke(this, file);
            return true;
        }


        /// <summary>
        /// Append a dbf table into an another dbf table
        /// </summary>
        /// <param name="copyTableParameters">copy propertie</param>
        /// <param name="handleSource"></param>
        /// <param name="hIndexSource"></param>
        /// <returns></returns>
        internal int AppendTable(SqlDatabase.CopyTableParameters copyTableParameters, int handleSource, int hIndexSource, FilterOption iFilterOption = FilterOption.ADS_IGNOREFILTERS)
        {

            // Copies rows from a source table that is already open (handleSource, hIndexSource)
            // into an existing SQL table of DBDest. It returns 0 once the copy loop finishes, even
            // if some batches failed, and 9999 for a rejected name, a table without fields, or an
            // exception.
            newTable?.Invoke(this, copyTableParameters.fileOrigin);

            // The destination name is cleaned, then swapped for its temporary-object name when the
            // destination file is a temp table.
            var destTableName = Database.Class.SQL.SQLTools.GetCleanTableName(copyTableParameters.fileDest, DBDest);
            if (Database.Class.SQL.SQLTools.IsTempTable(copyTableParameters.fileDest, DBDest.sqlClass.sqlData))
            {
                destTableName = Database.Class.SQL.SQLTools.GetSqlObjTempName(destTableName, DBDest.sqlClass.sqlData);
            }

            // For an .org file, the source name is just the file name without extension, so
            // C:\x\CLIENT.org gives CLIENT. Other files go through GetCleanTableName with the
            // source company.
            var sourceTableName = System.IO.Path.GetExtension(copyTableParameters.fileOrigin).Equals(".org", StringComparison.InvariantCultureIgnoreCase) ? System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(copyTableParameters.fileOrigin)) : Database.Class.SQL.SQLTools.GetCleanTableName(copyTableParameters.fileOrigin, copyTableParameters.socNameSource, DBSource.pathName);
            // The temp test looks at the destination, so the source name also gets a temp name
            // whenever the destination is temporary.
            if (Database.Class.SQL.SQLTools.IsTempTable(copyTableParameters.fileDest, DBDest.sqlClass.sqlData))
                sourceTableName = Database.Class.SQL.SQLTools.GetSqlObjTempName(sourceTableName, DBDest.sqlClass.sqlData);

            try
            {
                // The destination definition supplies the DataTable columns. Its handle is looked
                // up by path because 0 is passed. The cursor position, row count and indexes are
                // then copied from the source definition, so rows are read from the source into a
                // destination-shaped table.
                var defTargetTable = GetDefTable(DBDest, copyTableParameters.fileDest, destTableName, 0, 0);
                actualTable = GetDefTable(DBSource, copyTableParameters.fileOrigin, sourceTableName, handleSource, hIndexSource, iFilterOption);
                defTargetTable.adsHandle = handleSource;
                // A SqlDatabase source is read through its index handle when one was given;
                // otherwise the plain table handle is used.
                if (DBSource is SqlDatabase && hIndexSource != 0)
                    defTargetTable.adsHandle = hIndexSource;
                defTargetTable.actualRow = actualTable.actualRow;
                defTargetTable.rowCount = actualTable.rowCount;
                defTargetTable.indexes = actualTable.indexes;

                if (defTargetTable.name.Contains('.') || String.IsNullOrEmpty(defTargetTable.name))
                {
                    errorList.Add(new ErrorMigration("Invalid table name : '" + defTargetTable.name + "' for file " + copyTableParameters.fileDest, MigrationErrorLevel.Warning, new Exception(". is not allowed for a table name")));
                }
                else if (defTargetTable.fields.Length == 0)
                {
                    errorList.Add(new ErrorMigration("table " + actualTable.name + " have not field description", MigrationErrorLevel.Warning, new Exception("table have not field description")));
                }
                else
                {
                    // A bulk copier created here keeps the default NotifyAfter, so no row-copied
                    // progress events fire for it.
                    if (bulkImport == null)
                    {
                        bulkImport = new SqlBulkCopy(sqlConnection);
                        bulkImport.BulkCopyTimeout = 240;
                    }
                    bulkImport.DestinationTableName = "[" + defTargetTable.name + "]";

                    // Clear ColumnMapping
                    bulkImport.ColumnMappings.Clear();

                    // add columnMapping
                    foreach (DataColumn colDatatable in defTargetTable.dataTable.Columns)
                    {
                        // Unlike MigrateTable, every column is mapped here, including object-typed
                        // ones.
                        bulkImport.ColumnMappings.Add(new SqlBulkCopyColumnMapping(colDatatable.ColumnName, colDatatable.ColumnName));
                    }
                    DBSource.GotoTop(defTargetTable.adsHandle);

                    // Each pass reads up to maxRead rows from the current cursor position.
                    // FillDataTable advances actualRow only for rows it keeps.
                    while (defTargetTable.actualRow <= defTargetTable.rowCount)
                    {
                        FillDataTable(defTargetTable);
                        try
                        {
                            // copy datable into sql
                            bulkImport.WriteToServer(defTargetTable.dataTable);
                        }
                        catch (Exception e)
                        {
                            // Uses the source definition's rowsMigrated, which changes only
                            // through row-copied notifications.
                            int errrorRow = (actualTable.rowsMigrated - maxRead) < 0 ? 0 : actualTable.rowsMigrated - maxRead;
                            errorList.Add(new ErrorMigration($"Table {actualTable.name} in batch row {errrorRow}@{actualTable.rowsMigrated} : {e.Message} => check dbf fields values", MigrationErrorLevel.Critical, e));
                        }
                    }
                    return 0;
                }
            }
            catch (Exception ex)
            {
                errorList.Add(new ErrorMigration($"{copyTableParameters.fileOrigin} : {ex.Message}", MigrationErrorLevel.Critical, ex));
            }
            return 9999;
        }
        #endregion
        #region Protected and private functions


        /// <summary>
        /// Runs a full folder migration in a fixed order: read PARAM, check the folder, check the
        /// licence, recreate the database, migrate the files, run scripts, release the sources,
        /// verify tables, then write folder.data, update users and back up. It returns true only
        /// when errorList is empty, so a single Warning, even from an earlier call, makes it false.
        /// </summary>
        public bool Start()
        {
            List<string> lstTablesMigrated = new List<string>();
            List<string> lstFilesMigrated = new List<string>();
            var cntTables = 0;

            // Track action elapsed time
            var timerElasped = new System.Timers.Timer(timerElaspeTime);

            Dictionary<string, string> paramList = new Dictionary<string, string>();
            // Only these three PARAM IDs are collected, keyed upper-case and trimmed, for the
            // migrability check.
            var paramsName = new List<string> { "LEGISLATION", "ASKINTRASTAT", "ISSETPR" };

            try
            {
                // The PARAM file must sit directly in dataPath as "<folderName>_param.dbf"; for
                // folder F1 that is F1_param.dbf.
                string[] foldersPARAM = System.IO.Directory.GetFiles(dataPath, folderName + "_param.dbf", (System.IO.SearchOption.TopDirectoryOnly));

                if (foldersPARAM.Length == 0)
                {
                    errorList.Add(new ErrorMigration("Folder param.dbf is not found", MigrationErrorLevel.Critical, new Exception()));
                    return false;
                }

                if (System.IO.Directory.GetFiles(dataPath, folderName + "_param.cdx", (System.IO.SearchOption.TopDirectoryOnly)).Length == 0)
                {
                    errorList.Add(new ErrorMigration("param.dbf haven't index, please reindex folder before migrate", MigrationErrorLevel.Critical, new Exception()));
                    return false;
                }

                int hFile = 0;
                // Opened exclusively under the alias PARAM. A failure is reported as another user
                // being in the folder. The handle stays open for the whole run, and
                // GetDefTableFromDbf later finds it with GetTableHandle.
                if (DBSource.OpenTable(adsConnectHdl, foldersPARAM[0], "PARAM", (int)AdsTableTypeOptions.ADS_CDX, (int)(AdsOpenTableOptions.ADS_DEFAULT), (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)(AdsOpenTableOptions.ADS_EXCLUSIVE), ref hFile) != 0)
                {
                    errorList.Add(new ErrorMigration("Folder param.dbf cannot be locked, you must be alone in folder for the migration", MigrationErrorLevel.Critical, new Exception()));
                    return false;
                }

                DBSource.GotoTop(hFile);

                int eof = 0;

                DBSource.AtEOF(hFile, ref eof);

                while (eof != 1)
                {
                    var fieldId = "";
                    // Each buffer holds 255 characters. GetString sets the length variable to the
                    // real length, which Substring then cuts to.
                    int fieldIdLen = 255;
                    var fieldValue = "";
                    int fieldValueLen = 255;
                    string fieldValueFull = "";

                    DBSource.GetString(hFile, "ID", ref fieldId, ref fieldIdLen, 0);
                    fieldId = fieldId.Substring(0, fieldIdLen);

                    DBSource.GetString(hFile, "VALUE", ref fieldValue, ref fieldValueLen, 0);
                    fieldValueFull = fieldValue.Substring(0, fieldValueLen);

                    // The buffer and length are reset because the VALUE read shortened
                    // fieldValueLen.
                    fieldValue = "";
                    fieldValueLen = 255;
                    DBSource.GetString(hFile, "VALUEEXT", ref fieldValue, ref fieldValueLen, 0);
                    // The full value is VALUE followed by VALUEEXT, trimmed when stored.
                    fieldValueFull += fieldValue.Substring(0, fieldValueLen);

                    if (paramsName.Contains(fieldId.Trim().ToUpper()))
                        paramList.Add(fieldId.Trim().ToUpper(), fieldValueFull.Trim());

                    DBSource.Skip(hFile, 1);
                    DBSource.AtEOF(hFile, ref eof);
                }

            }
            catch
            {
                // Any exception ends the run here. The original exception is replaced by an empty
                // one.
                errorList.Add(new ErrorMigration("Error when trying to open PARAM", MigrationErrorLevel.Critical, new Exception()));
                return false;
            }


            (bool result, string message) = Database.Class.SQL.SQLTools.CheckObdaLinDBFCanBeMigrated(dataPath, folderName, paramList);

            if (result is false)
            {
                errorList.Add(new ErrorMigration(message, MigrationErrorLevel.Critical, new Exception(message)));
                return false;
            }


            //----------------------------------------------------------------------
            SqlConnection licenceConnection = new SqlConnection(new SqlConnectionStringBuilder(connectionString) { TrustServerCertificate = true }.ConnectionString);
            // This Open is outside any try, so a connection failure propagates to the caller of
            // Start.
            licenceConnection.Open();

            (result, message) = UsersAndRolesTools.CheckObdalinLicenceServerUser(licenceConnection, serialNumber.ToString());

            // On success, the message is the connection string used for the rest of the run.
            if (result is false)
            {
                licenceConnection.Close();
                errorList.Add(new ErrorMigration(message, MigrationErrorLevel.Critical, new Exception(message)));
                return false;
            }
            else
                connectionString = message;

            // update connectionsstring
            var sqlConnectionString = new SqlConnectionStringBuilder(connectionString);
            sqlConnectionString.TrustServerCertificate = true;

            // reset users.data
            var usersData = new Class.SqlXml(System.IO.Path.Combine(this.usersPath, "sql.data"));

            // Rewrites the sql.data settings with the server, user and password taken from the
            // licensed connection string.
            usersData.InitializeOrgData(Path.GetDirectoryName(this.usersPath), sqlConnectionString.DataSource, sqlConnectionString.UserID, sqlConnectionString.Password, false);

            //---------------------------------------------------------------------------------------
            // Create SQL Database
            if (!this.CreateDatabase(sqlDatabaseName, connectionString))
            {
                licenceConnection.Close();
                return false;
            }
            licenceConnection.Close();
            //---------------------------------------------------------------------------------------

            // Connect to SQL DATABASE
            try
            {

                // Points the bulk connection at the newly created database.
                sqlConnectionString.InitialCatalog = sqlDatabaseName;

                // Failures are logged rather than thrown, so a bad connection shows up as SQL
                // errors in every MigrateTable call that follows.
                InitBulkConnection(sqlConnectionString.ConnectionString);

                // Collects *.dbf and *.old files in all subfolders.
                string[] foldersCDX = System.IO.Directory.GetFiles(dataPath, "*.dbf", (System.IO.SearchOption.AllDirectories));
                string[] foldersOLD = System.IO.Directory.GetFiles(dataPath, "*.old", (System.IO.SearchOption.AllDirectories));
                List<string> allFiles = new List<string>();
                allFiles.AddRange(foldersCDX);
                allFiles.AddRange(foldersOLD);

                foreach (var file in allFiles)
                {

                    // Skips files ending in COPY.DBF, ).DBF, ERROR.DBF, ERR.DBF or USERSLOG.DBF,
                    // and files with an empty or single-space name. It also skips any path
                    // starting with dataPath\LINK, such as LINKS.DBF in the root, unless it also
                    // starts with dataPath\<folderName>_. .old files never match the name list.
                    if ((!(file.EndsWith("COPY.DBF", StringComparison.InvariantCultureIgnoreCase) || (file.EndsWith(").DBF", StringComparison.InvariantCultureIgnoreCase) || (file.EndsWith("ERROR.DBF", StringComparison.InvariantCultureIgnoreCase) || (file.EndsWith("ERR.DBF", StringComparison.InvariantCultureIgnoreCase) || (file.EndsWith("USERSLOG.DBF", StringComparison.InvariantCultureIgnoreCase) || (file.EndsWith($"{Path.DirectorySeparatorChar}.DBF", StringComparison.InvariantCultureIgnoreCase) || file.EndsWith($"{Path.DirectorySeparatorChar} .DBF", StringComparison.InvariantCultureIgnoreCase)))))))) && (!file.StartsWith(System.IO.Path.Combine(dataPath, "LINK"), StringComparison.InvariantCultureIgnoreCase) || file.StartsWith(System.IO.Path.Combine(dataPath, folderName + "_"), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Names with more than one dot, such as A.B.dbf, are left out.
                        if (System.IO.Path.GetFileName(file).Count(x => x == '.') <= 1)
                        {
                            if (Database.Class.SQL.SQLTools.MustMigrateFile(dataPath, file, folderName))
                            {
                                // MigrateTable raises newTable again, so listeners see each file
                                // twice.
                                newTable?.Invoke(this, file);

                                // MigrateTable is true even for tables that logged errors, so
                                // these lists can name files whose copy failed. They are backed up
                                // and deleted only if no Critical error exists at the end.
                                if (MigrateTable(file))
                                {
                                    cntTables += 1;
                                    // Keeps the SQL table name for the sys.tables comparison after
                                    // the run.
                                    lstTablesMigrated.Add(GetTableNameFromDbfFile(file));
                                    lstFilesMigrated.Add(file);
                                }
                                else
                                {
                                    Trace.WriteLine($"{file} migration error");
                                }
                            }
                        }
                    }
                }

                // process sql scripts
                GenericTools.CreateSqlScript(GenericTools.GetScriptsArray("DB"), sqlConnection, ref errorList, out int cntScripts);
                cntTables += cntScripts;
            }

            catch (Exception ex)
            {
                errorList.Add(new ErrorMigration("open connexion : " + ex.Message, MigrationErrorLevel.Critical, ex));
            }
            finally
            {
                // Runs even after an error: closes every source table (PARAM included),
                // disconnects, and drops DBSource.
                timerElasped.Elapsed -= Timer_Elapsed;
                timerElasped.Close();

                if (DBSource != null)
                {
                    DBSource.CloseAllTables();
                    DBSource.Disconnect(adsConnectHdl);
                    DBSource = null;
                    GC.Collect();
                }
                if (sqlConnection.State == ConnectionState.Open)
                    sqlConnection.Close();
            }

            // The post-migration steps run only when no Critical error was logged; Warnings do not
            // block them.
            if (errorList.Count(x => (x.level == MigrationErrorLevel.Critical)) == 0)
            {


                // The check runs over a separate SQL-typed connection through BrideVio, opened
                // with the final connection string and the data folder path.
                var dbtest = new BrideVio();
                dbtest.TypeOfConnection = "SQL";
                dbtest.HandleStart = 700000;
                (dbtest.database as SqlDatabase).sqlServerAddress = sqlConnectionString.DataSource;
                int hConnection = 0;
                connectionString = sqlConnectionString.ConnectionString;
                var connectAdsParam = GenericTools.utils.Connect26CombineParam(sqlConnectionString.ConnectionString, folderPath: dataPath);
                dbtest.Connect26(connectAdsParam, 0, ref hConnection);

                var sqlConnectionTest = (dbtest.database as SqlDatabase).sqlClass.mySqlConnection;
                int cntTable = 0;
                System.Text.StringBuilder notMigratedbuilder = new System.Text.StringBuilder();


                // Every table in the new database is matched, case-sensitively, against the
                // migrated names. lockRecord is ignored, and any other unmatched name is listed in
                // a Warning.
                SqlCommand sqlTableCount = new SqlCommand("select name from sys.tables", sqlConnectionTest);
                SqlDataReader rdTableCount = sqlTableCount.ExecuteReader();

                while (rdTableCount.Read())
                {
                    if (lstTablesMigrated.Contains(rdTableCount.GetString(0)))
                    {
                        cntTable++;
                    }
                    else if (rdTableCount.GetString(0).Equals("lockRecord", StringComparison.InvariantCultureIgnoreCase))
                    { }
                    else
                    {
                        notMigratedbuilder.AppendLine(rdTableCount.GetString(0));
                    }
                }
                rdTableCount.Close();
                if (!String.IsNullOrEmpty(notMigratedbuilder.ToString()))
                    errorList.Add(new ErrorMigration($"Count table in SQL database is not equals with table export counter ({cntTable}/{cntTables})\n\n{notMigratedbuilder.ToString()}", MigrationErrorLevel.Warning, null));

                // folder.data is written to destPath\sqlFolderName.
                if (FolderXml.CreateFolderXml($@"{System.IO.Path.Combine(destPath, sqlFolderName, "folder.data")}", sqlConnectionString.ConnectionString, dbtest, hConnection,true))
                {
                    // Registers the SYSTEM user of the new SQL folder in the users table; a
                    // failure is Critical.
                    if (!UpdateUsers(this.usersPath, serialNumber.ToString()))
                    {
                        errorList.Add(new ErrorMigration("cannot update users.dbf " + dataPath, MigrationErrorLevel.Critical, null));
                    }

                    // Backup dbf files
                    if (System.IO.Path.Combine(destPath, sqlFolderName) == dataPath)
                    {
                        if (!Directory.Exists(System.IO.Path.Combine(dataPath, "BackupMigration")))
                            Directory.CreateDirectory(System.IO.Path.Combine(dataPath, "BackupMigration"));

                        // Backup files
                        string zipPath = System.IO.Path.Combine(dataPath, "BackupMigration", string.Format("Migration_{0}", DateTime.Now.ToString("yyyyMMdd_HHmmss")) + ".zip");
                        if (File.Exists(zipPath))
                            File.Delete(zipPath);

                        using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                        {
                            foreach (var file in lstFilesMigrated)
                            {
                                if (File.Exists(file))
                                {
                                    // Keeps the subfolder structure for the .dbf entry.
                                    var relativePath = Net48Compat.GetRelativePath(dataPath, file);

                                    // we don 't care about the result
                                    ZipFileExtensions.CreateEntryFromFile(archive, file, relativePath);
                                    // The .cdx and .fpt entries use only the file name, so index files
                                    // from subfolders share the archive root.
                                    if (File.Exists(Path.ChangeExtension(file, ".cdx")))
                                        ZipFileExtensions.CreateEntryFromFile(archive, Path.ChangeExtension(file, ".cdx"), Path.GetFileName(Path.ChangeExtension(relativePath, ".cdx")));
                                    if (File.Exists(Path.ChangeExtension(file, ".fpt")))
                                        ZipFileExtensions.CreateEntryFromFile(archive, Path.ChangeExtension(file, ".fpt"), Path.GetFileName(Path.ChangeExtension(relativePath, ".fpt")));
                                }
                            }
                        }
                        // Delete Dbf at the end
                        foreach (var file in lstFilesMigrated)
                        {
                            if (File.Exists(file))
                            {
                                File.Delete(file);
                                if (File.Exists(Path.ChangeExtension(file, ".cdx")))
                                    File.Delete(Path.ChangeExtension(file, ".cdx"));
                                if (File.Exists(Path.ChangeExtension(file, ".fpt")))
                                    File.Delete(Path.ChangeExtension(file, ".fpt"));
                            }
                        }
                    }
                }
                else
                {
                    errorList.Add(new ErrorMigration("cannot generate folder.data into path: " + dataPath, MigrationErrorLevel.Critical, null));
                }
            }

            // Listeners get every error logged during and before the run.
            migrationFinished?.Invoke(this, errorList.ToArray());

            return (errorList.Count == 0) ? true : false;
        }

        /// <summary>
        /// Reports table progress while a table is set; otherwise it only writes a trace line.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (actualTable != null)
                TableProgress();
            else
                Trace.WriteLine($"Prepare Migrate {dataPath} in {sqlFolderName} on {sqlConnection.DataSource}");
        }

        /// <summary>
        /// Adds NotifyAfter rather than the event's row count, so rowsMigrated moves in fixed
        /// steps, for example 500 at a time with the default maxRead.
        /// </summary>
        private void BulkImport_SqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            actualTable.rowsMigrated += bulkImport.NotifyAfter;
            if (actualTable != null)
                TableProgress();
        }

        /// <summary>
        /// Reading and writing each count for half: percent = (actualRow + rowsMigrated) × 100 / (2
        /// × rowCount). With 1000 rows, all read and 500 written, that is 1500 × 100 / 2000 = 75.
        /// The event fires only when the decimal value changes, and tables with no rows are skipped
        /// to avoid dividing by zero.
        /// </summary>
        private void TableProgress()
        {
            if (actualTable.rowCount > 0 && ((actualTable.actualRow + (decimal)actualTable.rowsMigrated) * 100) / (2 * actualTable.rowCount) != actualTable.currentPercent)
            {
                actualTable.currentPercent = ((actualTable.actualRow + (decimal)actualTable.rowsMigrated) * 100) / (2 * actualTable.rowCount);
                // 100 is for 50% read + 50% write
                tableMigrationProgress?.Invoke(this, actualTable.currentPercent);
                Trace.WriteLine($@"{actualTable.name} : {actualTable.rowsMigrated}/{actualTable.rowCount} (READED {actualTable.actualRow})");
            }
        }
        #endregion
        #region Sql Fonctions
        /// <summary>
        /// Create Database
        /// </summary>
        /// <param name="database">database name</param>
        /// <param name="connectionString">connexion string configured</param>
        public bool CreateDatabase(string database, string connectionString)
        {
            // Checks whether the database exists, then from master drops it when present and
            // creates it in one batch. SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other
            // sessions so the drop can proceed. Any exception returns false and is logged as
            // Critical.
            var sqlconstring = new SqlConnectionStringBuilder(connectionString);
            sqlconstring.TrustServerCertificate = true;
            sqlconstring.InitialCatalog = database;
            bool result = false;
            SqlConnection sqlConnection = null;
            bool dbExist = false;

            try
            {
                // The existence check runs with the target database as the catalog; the commands
                // below then run on master.
                dbExist = Class.SQLClass.DatabaseExists(sqlconstring.ConnectionString, database);
                sqlconstring.InitialCatalog = "master";
                sqlConnection = new SqlConnection(sqlconstring.ConnectionString);
                sqlConnection.Open();
                // Doubles ']' so the name stays valid inside brackets.
                var quotedDatabase = database.Replace("]", "]]");
                string addToBdd = (dbExist == true) ? $@"ALTER DATABASE [{quotedDatabase}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE
                                                     DROP DATABASE IF EXISTS [{quotedDatabase}]" : "";

                new SqlCommand(addToBdd + @"
                                        " + Database.Class.SQL.SQLTools.GetSQLCreateDatabaseExpr(database, true, true), sqlConnection).ExecuteNonQuery();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                errorList.Add(new ErrorMigration("Create database " + database + " :" + ex.Message, MigrationErrorLevel.Critical, ex));
            }
            finally
            {
                // This local connection shadows the sqlConnection field, which is left untouched.
                if (sqlConnection != null && sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Adds or updates the SYSTEM user record for this folder, through ADS when the path is a
        /// .dbf file and otherwise through the SQL Users table named in the users XML. It returns
        /// true only when the final PATH write succeeds; earlier return codes are overwritten.
        /// </summary>
        public bool UpdateUsers(string obdalinUsersPath, string serial)
        {
            string obdalinPath = obdalinUsersPath;
            string tbl = obdalinPath;
            int dbConnexion = 0;

            var db = new BrideVio();
            db.SetDateFormat("DD/MM/YYYY");
            db.SetEpoch(2000);
            db.ShowDeleted(0);
            db.CacheOpenCursors(0);

            // Connect with ADS to a dbf users table, otherwise to the SQL database
            if (obdalinUsersPath.EndsWith(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                db.TypeOfConnection = "ADS";
                db.Connect26(new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine) ?? AppDomain.CurrentDomain.BaseDirectory).Root.Name, (int)ServerConnexionType.LOCAL_SERVER, ref dbConnexion);
            }
            else
            {
                db.TypeOfConnection = "SQL";
                var usersXMl = new UsersXml();
                usersXMl.Load(obdalinPath);
                // The connect parameter has the form <SQL>connection string<DIR>users directory.
                var param = $@"<SQL>{usersXMl.GetConnectionString()}" + $@"<DIR>{Path.GetDirectoryName(obdalinPath)}";
                tbl = "Users";
                db.Connect26(param, 0, ref dbConnexion);
            }

            int users = 0;
            int hRecord = 0;

            // Tries NTX first and then CDX, both shared; it fails only when both opens fail.
            if (db.OpenTable(dbConnexion, tbl, "users", (int)AdsTableTypeOptions.ADS_NTX, (int)AdsOpenTableOptions.ADS_DEFAULT, 0, 2, (int)AdsOpenTableOptions.ADS_SHARED, ref users) != 0 &&
                  db.OpenTable(dbConnexion, tbl, "users", (int)AdsTableTypeOptions.ADS_CDX, (int)AdsOpenTableOptions.ADS_DEFAULT, 0, 2, (int)AdsOpenTableOptions.ADS_SHARED, ref users) != 0)
            {
                return false;
            }

            // The encryption key is derived from the serial number, as in GetDefTableFromDbf for
            // users.dbf.
            int res = db.EnableEncryption(users, GenericTools.GetUsersEncryptCode(serial));

            res = db.GotoTop(users);

            // Going by the check below, hRecord ends at 1 when a record for this CODESOC and
            // SYSTEM exists. Otherwise a new record is appended and filled.
            res = db.Locate(users, $"CODESOC = \"{sqlFolderName}\" AND NAME = \"SYSTEM\"", (int)(LocateOptions.ADS_ALL), ref hRecord);

            if (hRecord != 1)
            {
                if (db.AppendRecord(users) == 0)
                {
                    res = db.SetString(users, "CODESOC", sqlFolderName, sqlDatabaseName.Length);
                    res = db.SetString(users, "NAME", "SYSTEM", ("SYSTEM").Length);
                    res = db.SetString(users, "LANGUAGE", "F", ("F").Length);
                }
                else
                    return false;
            }

            // PATH is written to both new and existing records: "<SQL>" followed by
            // destPath\sqlFolderName.
            var userPath = $@"<SQL>{System.IO.Path.Combine(destPath, sqlFolderName)}";
            res = db.SetString(users, "PATH", userPath, userPath.Length);
            db.SaveRecord(users);
            db.CloseTable(users);
            db.Disconnect(dbConnexion);
            // Only the last SetString code decides the result.
            if (res == 0)
                return true;
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Create indexes on sql table
        /// </summary>
        /// <param name="defTable">The table definition holding the indexes</param>
        public void CreateIndexes(DefTable defTable)
        {
            // For each DBF index, adds a PERSISTED computed column named after the index plus IDX
            // (index CODE gives column CODEIDX), built from the translated expression. It indexes
            // that column, includes WB_DELETED and WB_RECNO, and records the ADS attributes as
            // extended properties. Each index has its own try, so one failure is logged as
            // Critical and the rest still run.
            DataTable dt = defTable.dataTable;
            foreach (DefDbfIndex index in defTable.indexes)
            {
                try
                {
                    // add computed index in the table
                    new SqlCommand($@"ALTER TABLE [{dt.TableName}] ADD [{index.name}IDX] AS ({Database.Class.SQL.SQLTools.ReplaceIndex(index.expr, defTable.fields)}) PERSISTED", sqlConnection).ExecuteNonQuery();

                    // Create the index on this computed things
                    new SqlCommand($"CREATE INDEX [{index.name}IDX] ON [{dt.TableName}]([{index.name}IDX] " + (index.isDescending ? @"DESC" : @"ASC") + @")  INCLUDE (WB_DELETED,WB_RECNO) ", sqlConnection).ExecuteNonQuery();

                    // Store the other properties of the index in extended attributes.
                    Database.Class.SQL.SQLTools.SetColumnProperty("ADS_UNIQUE", index.isUnique ? "1" : "0", dt.TableName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "Table");
                    Database.Class.SQL.SQLTools.SetColumnProperty("ADS_CUSTOM", index.isCustom ? "1" : "0", dt.TableName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "Table");
                    Database.Class.SQL.SQLTools.SetColumnProperty("ADS_DESCENDING", index.isDescending ? "1" : "0", dt.TableName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "Table");
                    Database.Class.SQL.SQLTools.SetColumnProperty("ADS_COMPOUND", index.isCompound ? "1" : "0", dt.TableName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "Table");
                    Database.Class.SQL.SQLTools.SetColumnProperty("ADS_EXPRESSION", index.expr, dt.TableName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "Table");
                    Database.Class.SQL.SQLTools.SetColumnProperty("ADS_CONDITION", index.condition, dt.TableName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "Table");



                }
                catch (Exception ex)
                {
                    errorList.Add(new ErrorMigration($"INDEX {dt.TableName} {index.name}IDX : {index.expr} => {Database.Class.SQL.SQLTools.ReplaceIndex(index.expr, defTable.fields)}", MigrationErrorLevel.Critical, ex));
                }
            }

        }

        /// <summary>
        /// Builds the view and gives it a unique clustered index on WB_RECNO first, since SQL
        /// Server allows other indexes on a view only after that one exists. Each index column then
        /// gets a nonclustered index and View-level properties. Failures are Warnings, and if the
        /// view itself fails, no index is tried.
        /// </summary>
        public void CreateViewFromTable(DefTable defTable)
        {
            SqlCommand comd = new SqlCommand(defTable.GetCreateViewExpression(), sqlConnection);
            var viewName = $@"{defTable.name + "_VIEW"}";
            try
            {
                comd.ExecuteNonQuery();
                comd = new SqlCommand($"CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON [dbo].[{viewName}]([WB_RECNO])", sqlConnection);
                comd.ExecuteNonQuery();
                foreach (DefDbfIndex index in defTable.indexes)
                {
                    try
                    {
                        comd = new SqlCommand($"CREATE INDEX [{index.name}IDX] ON [dbo].[{defTable.name}_VIEW]([{index.name}IDX])", sqlConnection);
                        comd.ExecuteNonQuery();

                        Database.Class.SQL.SQLTools.SetColumnProperty("ADS_UNIQUE", index.isUnique ? "1" : "0", viewName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "View");
                        Database.Class.SQL.SQLTools.SetColumnProperty("ADS_CUSTOM", index.isCustom ? "1" : "0", viewName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "View");
                        Database.Class.SQL.SQLTools.SetColumnProperty("ADS_DESCENDING", index.isDescending ? "1" : "0", viewName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "View");
                        Database.Class.SQL.SQLTools.SetColumnProperty("ADS_COMPOUND", index.isCompound ? "1" : "0", viewName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "View");
                        Database.Class.SQL.SQLTools.SetColumnProperty("ADS_EXPRESSION", index.expr, viewName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "View");
                        Database.Class.SQL.SQLTools.SetColumnProperty("ADS_CONDITION", index.condition, viewName, $"{index.name}IDX", true, sqlConnection, null, "Schema", "View");
                    }
                    catch (Exception ex)
                    {
                        errorList.Add(new ErrorMigration($"Cannot create " + index.name + "IDX in " + defTable.name + "_VIEW", MigrationErrorLevel.Warning, ex));
                    }
                }
            }
            catch (Exception ex)
            {
                errorList.Add(new ErrorMigration($"Cannot create " + defTable.name + "_VIEW", MigrationErrorLevel.Warning, ex));
            }
        }

        /// <summary>
        /// Get table name from Dbf table path name
        /// </summary>
        /// <param name="file">Dbf file path name</param>
        public string GetTableNameFromDbfFile(string file)
        {
            // Strips ".dbf" and upper-cases the name; other extensions such as .old keep their
            // case. It then removes "<folderName>" plus one separator, and prefixes each subfolder
            // between the folder and the file. For example, ...\F1\SUB\F1_CLIENT.dbf gives
            // SUB\CLIENT.
            var tableNewName = System.IO.Path.GetFileName(file);
            if (System.IO.Path.GetExtension(file).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {

                tableNewName = Strings.Left(tableNewName, tableNewName.Length - 4);
                tableNewName = tableNewName.ToUpper();
            }

            // Table name shoudn't contains Folder name
            if (tableNewName.StartsWith(folderName, StringComparison.InvariantCultureIgnoreCase) && folderName.Length > 0)
                tableNewName = tableNewName.Substring(folderName.Length + 1);
            if (!System.IO.Path.GetDirectoryName(file).EndsWith(folderName, StringComparison.InvariantCultureIgnoreCase))
            {
                var subfolder = System.IO.Path.GetDirectoryName(file).Split('\\');
                // The loop stops at index 1, so the drive part of the path is never prefixed.
                for (int catpath = subfolder.Length - 1, loopTo = 1; catpath >= loopTo; catpath -= 1)
                {
                    if (subfolder[catpath].Equals(folderName, StringComparison.InvariantCultureIgnoreCase))
                        break;
                    tableNewName = subfolder[catpath] + @"\" + tableNewName;
                }
            }

            return tableNewName;

        }
        /// <summary>
        /// Builds a DefTable for any IDatabase. Without a handle, it finds the open table by path.
        /// Columns and row count come through the index handle when one is given, while fields and
        /// indexes always come from the table handle.
        /// </summary>
        public DefTable GetDefTable(Database.Interfaces.IDatabase db, string file, string tableNewName = null,
            int tableHdl = 0, int indexHdl = 0, FilterOption iFilterOption = FilterOption.ADS_IGNOREFILTERS)

        {
            string tableName;
            if (string.IsNullOrEmpty(tableNewName))
            {
                tableName = GetTableNameFromDbfFile(file);
            }
            else
                tableName = tableNewName;

            DataTable newTable = new DataTable(tableName);
            List<int> tablesFieldsType = new List<int>();
            int rowCount = 0;
            if (db != null)
            {
                if (tableHdl == 0)
                    tableHdl = getTableHandleFromFullPath(db, file);
                if (tableHdl != 0)
                {
                    getTableFieldsType(db, file, newTable, indexHdl != 0 ? indexHdl : tableHdl, ref rowCount, ref tablesFieldsType, iFilterOption);
                }
            }
            return new DefTable(newTable, tableHdl, rowCount, GetFieldsInfo(tableHdl, db), GetIndexesInfo(tableHdl, db));
        }

        /// <summary>
        /// Add a column to the data table for each field of the table and get its record count
        /// </summary>
        /// <param name="tableHdl">table handle</param>

        public void getTableFieldsType(Database.Interfaces.IDatabase db, string file, DataTable dataTable, int tableHdl, ref int rowCount, ref List<int> tableFieldsType, FilterOption iFilterOption = FilterOption.ADS_IGNOREFILTERS)
        {
            // Counts records under the given filter option, then adds one DataColumn per field,
            // numbered from 1, typed by GetSqlFieldType. The raw ADS types go into
            // tableFieldsType. A zero handle leaves the table and count unchanged.
            int cntColumn = 0;
            if (tableHdl != 0)
            {
                db.GetRecordCount(tableHdl, (int)iFilterOption, ref rowCount);

                if (db.GetNumFields(tableHdl, ref cntColumn) == 0)
                {
                    for (int cntField = 1; cntField <= cntColumn; cntField++)
                    {
                        var fText = "";
                        var lenFieldtext = 50;
                        var fType = 0;
                        int fLen = 0;
                        var decimalValue = 0;
                        db.GetFieldName(tableHdl, cntField, ref fText, ref lenFieldtext);

                        db.GetFieldLength(tableHdl, fText, ref fLen);
                        db.GetFieldType(tableHdl, fText, ref fType);
                        db.GetFieldDecimals(tableHdl, fText, ref decimalValue);

                        var fieldDT = new DataColumn(fText, GetSqlFieldType(fType));
                        dataTable.Columns.Add(fieldDT);
                        tableFieldsType.Add(fType);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the file on DBSource and builds its DefTable. Here tableHdl holds the ADS return
        /// code, 0 for success, while hTable receives the real handle. Columns are read only when
        /// the open succeeded; otherwise the DataTable has no columns.
        /// </summary>
        public DefTable GetDefTableFromDbf(string file, string tableNewName = null)
        {
            string tableName;
            int tableHdl = 0;
            if (string.IsNullOrEmpty(tableNewName))
            {
                tableName = GetTableNameFromDbfFile(file);
            }
            else
                tableName = tableNewName;

            DataTable newTable = new DataTable(tableName);
            List<int> tablesFieldsType = new List<int>();
            int rowCount = 0;
            int hTable = 0;

            // These two files are already open (PARAM by Start, users by MigrateUsersDBFLike), so
            // only their handle is looked up.
            if (file.EndsWith("_param.dbf", StringComparison.InvariantCultureIgnoreCase) || file.EndsWith("users.dbf", StringComparison.CurrentCultureIgnoreCase))
            {
                // Target table is already opened by Migrate procedure
                tableHdl = DBSource.GetTableHandle(file, ref hTable);
            }
            else
            {
                // A .cdx or .fpt beside the table selects CDX. Otherwise NTX is tried first, and
                // CDX only if NTX returns an error.
                if (System.IO.File.Exists(file.Replace(".dbf", ".cdx")) || System.IO.File.Exists(file.Replace(".dbf", ".fpt")))
                {
                    // qdef.cdx  et qdef.fpt
                    tableHdl = DBSource.OpenTable(adsConnectHdl, file, "", (int)AdsTableTypeOptions.ADS_CDX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)AdsOpenTableOptions.ADS_SHARED, ref hTable);
                }
                else
                {
                    // csheet.dbf   
                    tableHdl = DBSource.OpenTable(adsConnectHdl, file, "", (int)AdsTableTypeOptions.ADS_NTX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)AdsOpenTableOptions.ADS_SHARED, ref hTable);
                    if (tableHdl != 0)
                        tableHdl = DBSource.OpenTable(adsConnectHdl, file, "", (int)AdsTableTypeOptions.ADS_CDX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)AdsOpenTableOptions.ADS_SHARED, ref hTable);
                }
            }
            int n = 0;
            DBSource.GetNumOpenTables(ref n);
            if (tableHdl == 0)
            {
                int isEncrypted = 0;
                DBSource.IsTableEncrypted(hTable, ref isEncrypted);
                // Encrypted users tables must have the serial-derived key enabled before their
                // fields can be read.
                if (file.ToLower().EndsWith("users.dbf") && isEncrypted == 1)
                {
                    DBSource.EnableEncryption(hTable, GenericTools.GetUsersEncryptCode(serialNumber));
                }
                // Tables with a .cdx are reindexed before they are read.
                if (File.Exists(file.Replace(".dbf", ".cdx")))
                    DBSource.Reindex(hTable);

                getTableFieldsType(DBSource, file, newTable, hTable, ref rowCount, ref tablesFieldsType, FilterOption.ADS_IGNOREFILTERS);
            }

            return new DefTable(newTable, hTable, rowCount, GetFieldsInfo(hTable, DBSource), GetIndexesInfo(hTable, DBSource));
        }
        /// <summary>
        /// Fill Datatable with Dbf values
        /// </summary>
        /// <param name="defTable"></param>
        public int FillDataTable(DefTable defTable)
        {
            // Used by AppendTable. Reads from the current cursor position without repositioning,
            // until maxRead rows or end of file. Deleted rows are skipped without counting, and
            // columns are matched to defTable.fields by position. A failing cell is logged as
            // Critical and left empty, and the row is still added.
            int eof = 0;
            int adsHandle = defTable.adsHandle;
            int deleted = 0;

            DBSource.AtEOF(adsHandle, ref eof);
            // Clear Table
            defTable.dataTable.Rows.Clear();

            while (eof == 0 && (defTable.dataTable.Rows.Count < maxRead))
            {
                DBSource.IsRecordDeleted(adsHandle, ref deleted);
                if (deleted == 1)
                {
                    DBSource.Skip(adsHandle, 1);
                }
                else
                {
                    DataRow dr = defTable.dataTable.NewRow();

                    for (int ncolumn = 0; ncolumn < defTable.dataTable.Columns.Count; ncolumn++)
                    {
                        try
                        {
                            dr.SetField(ncolumn, GetData(adsHandle, defTable.dataTable.Columns[ncolumn].ColumnName, (int)defTable.fields[ncolumn].dbfType));
                        }
                        catch (Exception ex)
                        {
                            errorList.Add(new ErrorMigration("Row " + ncolumn.ToString() + " " + defTable.dataTable.Columns[ncolumn].ColumnName + $" : {ex.Message}", MigrationErrorLevel.Critical, ex));
                        }
                    }
                    defTable.dataTable.Rows.Add(dr);
                    DBSource.Skip(adsHandle, 1);
                    defTable.actualRow += 1;
                    DBSource.AtEOF(adsHandle, ref eof);
                    TableProgress();
                }
            }

            return defTable.actualRow;
        }

        /// <summary>
        /// Used by MigrateTable. Jumps to record actualRow, reads up to maxRead rows, and counts
        /// deleted rows too, so actualRow keeps following record numbers. Any nonzero ADS code
        /// throws. The catch logs the ADS last error and sets eof, which ends copying for that
        /// table, so its count check then reports a mismatch.
        /// </summary>
        public int FillDataTableFromDbf(DefTable defTable)
        {
            try
            {
                int eof = 0;
                int adsHandle = defTable.adsHandle;
                int deleted = 0;

                // Each batch resumes at the record stored by GetRecordNum at the end of the
                // previous one.
                if (DBSource.GotoRecord(adsHandle, defTable.actualRow) != 0)
                    throw new Exception("GotoRecord failed");

                if (DBSource.AtEOF(adsHandle, ref eof) != 0)
                    throw new Exception("AtEOF failed");
                // Clear Table
                defTable.dataTable.Rows.Clear();

                int notifyCounter = 0;
                while (eof == 0 && (defTable.dataTable.Rows.Count < maxRead))
                {
                    if (DBSource.IsRecordDeleted(adsHandle, ref deleted) != 0)
                        throw new Exception("IsRecordDeleted failed");

                    if (deleted != 0)
                    {
                        if (DBSource.Skip(adsHandle, 1) != 0)
                            throw new Exception("Skip failed");

                        if (DBSource.AtEOF(adsHandle, ref eof) != 0)
                            throw new Exception("AtEOF failed");

                        defTable.actualRow += 1;

                    }
                    else
                    {
                        DataRow dr = defTable.dataTable.NewRow();

                        for (int ncolumn = 0; ncolumn < defTable.dataTable.Columns.Count; ncolumn++)
                        {
                            try
                            {
                                dr.SetField(ncolumn, GetData(adsHandle, defTable.dataTable.Columns[ncolumn].ColumnName, (int)defTable.fields[ncolumn].dbfType));
                            }
                            catch (Exception ex)
                            {
                                errorList.Add(new ErrorMigration("Row " + ncolumn.ToString() + " " + defTable.dataTable.Columns[ncolumn].ColumnName + $" : {ex.Message}", MigrationErrorLevel.Critical, ex));
                            }
                        }
                        defTable.dataTable.Rows.Add(dr);
                        if (DBSource.Skip(adsHandle, 1) != 0)
                            throw new Exception("Skip failed");

                        defTable.actualRow += 1;
                        if (DBSource.AtEOF(adsHandle, ref eof) != 0)
                            throw new Exception("AtEOF failed");
                        notifyCounter++;
                        // Reports progress every rowCount/100 + 1 rows for small tables and every
                        // maxRead/100 + 1 rows otherwise; 20000 rows gives every 201 rows.
                        if (((actualTable.rowCount < maxRead) && (notifyCounter > (actualTable.rowCount / 100))) || ((actualTable.rowCount >= maxRead) && (notifyCounter > (maxRead / 100))))
                        {
                            TableProgress();
                            notifyCounter = 0;
                        }
                    }
                }
                // This flag ends MigrateTable's batch loop.
                actualTable.eof = ((eof == 1) ? true : false);

                // The record number is written straight into actualTable, which is the same object
                // as defTable when called from MigrateTable.
                if (DBSource.GetRecordNum(adsHandle, (int)FilterOption.ADS_IGNOREFILTERS, ref actualTable.actualRow) != 0)
                    throw new Exception("GetRecordNum failed");

            }
            catch (Exception ex)
            {
                // A 2000-character buffer receives the ADS error text, and LEN is set to its real
                // length for the Substring below.
                int err = 0;
                int LEN = 2000;
                string msg = new string(' ', LEN);
                actualTable.eof = true;

                DBSource.GetLastError(ref err, ref msg, ref LEN);

                errorList.Add(new ErrorMigration($"Exception FillDataTableFromDbf Table : {defTable.name} Row : {defTable.actualRow} - {ex.Message} Code : {err} Msg : {msg.Substring(0, LEN)}", MigrationErrorLevel.Critical, ex));
            }
            return defTable.actualRow;
        }

        /**
        * Retrieves the data from the dbf and check out
        * the fieldsTypes for setting the type of the corresponding SqlParameter.
        * @return A collection of SqlParameter objects for use in a Sql insert command.
        */
        private object GetData(int tableHdl, string fieldName, int fieldType, int maxLength = -1)
        {

            // Returns one value per ADS field type: null for blank dates and unhandled types, int
            // for logicals and integers, double for numerics, a converted string, or a byte array
            // for memo and binary fields.
            string TextValue = new string(' ', 2000);
            int TextLen = TextValue.Length;

            int memoType = 0;
            int isEncrypted = 0;
            int adsMajorver = 0;
            int adsMinorver = 0;
            string revAsString = "";
            string revString = "";
            int revtype = 0;

            switch ((AdsFieldType)fieldType)
            {
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:

                    DBSource.GetDate(tableHdl, fieldName, ref TextValue, ref TextLen);
                    string tmpbuff = "".PadLeft(20);
                    int tmpNum = 0;
                    DBSource.GetDateFormat(ref tmpbuff, ref tmpNum);
                    TextValue = TextValue.Substring(0, TextLen);
                    // A null is stored by SetField as DBNull, so blank dates become SQL NULL.
                    if ((TextValue == EMPTY_DATE) || string.IsNullOrWhiteSpace(TextValue))
                        return null;
                    else
                    {
                        // The parts are read as day, month, year in the DD/MM/YYYY format. Parts
                        // that don't form a valid date throw, and the caller logs that as a cell
                        // error.
                        var datePart = TextValue.Split(@"/");
                        return new DateTime(int.Parse(datePart[2]), int.Parse(datePart[1]), int.Parse(datePart[0]));
                    }

                case AdsFieldType.LOGICAL:
                    int boolField = 0;
                    DBSource.GetLogical(tableHdl, fieldName, ref boolField);

                    // Returns 0 or 1, matching the int column type that GetSqlFieldType chooses
                    // for LOGICAL.
                    return (boolField);

                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    int intField = 0;
                    DBSource.Getint(tableHdl, fieldName, ref intField);
                    return intField;

                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                    double doubleField = 0;
                    DBSource.GetDouble(tableHdl, fieldName, ref doubleField);
                    return doubleField;

                case AdsFieldType.STRING:
                    DBSource.GetString(tableHdl, fieldName, ref TextValue, ref TextLen, 0);

                    // maxLength is -1 by default, which means no limit; the calls in this class do
                    // not pass it.
                    if ((maxLength != -1) && (maxLength < TextLen))
                        TextLen = maxLength;
                    TextValue = Database.Class.SQL.SQLTools.formatDBFStringToSQL(TextValue, ref TextLen);

                    return TextValue;

                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    // Memo reads use a 100000-character buffer, and GetString cuts TextLen down to
                    // the real length.
                    TextLen = 100000;
                    TextValue = new string(' ', TextLen);
                    DBSource.IsTableEncrypted(tableHdl, ref isEncrypted);
                    DBSource.GetVersion(ref adsMajorver, ref adsMinorver, ref revAsString, ref revString, ref revtype);
                    DBSource.GetMemoDataType(tableHdl, fieldName, ref memoType);
                    if (((memoType == (int)AdsFieldType.MEMO) || ((isEncrypted == 1) && (String.Format("%d.%d", adsMajorver, adsMinorver).CompareTo("7.00") >= 0))))
                    {
                        DBSource.GetString(tableHdl, fieldName, ref TextValue, ref TextLen, 0);
                        if (maxLength != -1 && maxLength < TextLen)
                            TextLen = maxLength;

                        // Text is converted back with the DBF's 1252 code page, so every byte comes
                        // back as it was stored.
                        return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252).GetBytes(TextValue.Substring(0, TextLen));
                    }
                    else
                    {
                        // Binary fields are read to their exact length, and an empty field gives a
                        // zero-length array.
                        DBSource.GetBinaryLength(tableHdl, fieldName, ref TextLen);
                        if (TextLen == 0)
                            TextValue = "";
                        else
                        {
                            TextValue = new string(' ', TextLen);
                            DBSource.GetBinary(tableHdl, fieldName, 0, ref TextValue, TextLen);
                        }
                        return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252).GetBytes(TextValue);
                    }

                default:
                    return null;

            }

        }
        /// <summary>
        /// Get all field properties from a dbf databse
        /// </summary>
        /// <param name="tableHdl"></param>
        public DefDbfField[] GetFieldsInfo(int tableHdl, Database.Interfaces.IDatabase db)
        {
            // Returns one DefDbfField per field, numbered from 1, with name, type, length and
            // decimals, or an empty array when GetNumFields fails. The order matches the DataTable
            // columns, which the Fill methods rely on when they index fields by column position.
            List<DefDbfField> defFields = new List<DefDbfField>();
            int numCol = 0;

            if (db.GetNumFields(tableHdl, ref numCol) == 0)
            {
                //For dbf 
                for (int cntField = 1; cntField <= numCol; cntField++)
                {
                    var fText = "";
                    var lenFieldtext = 50;
                    db.GetFieldName(tableHdl, cntField, ref fText, ref lenFieldtext);

                    int fLen = 0;
                    db.GetFieldLength(tableHdl, fText, ref fLen);

                    var fType = 0;
                    db.GetFieldType(tableHdl, fText, ref fType);

                    var decimalValue = 0;
                    db.GetFieldDecimals(tableHdl, fText, ref decimalValue);

                    defFields.Add(new DefDbfField(fText, fType, fLen, decimalValue, false));
                }
            }
            return defFields.ToArray();
        }

        /// <summary>
        /// Get all indexes properties from a dbf databse
        /// </summary>
        /// <param name="tableHdl"></param>
        public DefDbfIndex[] GetIndexesInfo(int tableHdl, Database.Interfaces.IDatabase db)
        {
            // Room is made for 99 index handles, and GetAllIndexes sets numIndex to the real
            // count. The expression and condition are cut to their returned lengths, and the flags
            // become true only when ADS returns 1.
            List<DefDbfIndex> defIndexes = new List<DefDbfIndex>();
            int numIndex = 99;
            var hIndexes = new int[numIndex];
            db.GetAllIndexes(tableHdl, ref numIndex, ref hIndexes);

            for (int cntIndex = 0; cntIndex < numIndex; cntIndex++)
            {
                var fTag = "".PadLeft(50);
                int fTagLen = fTag.Length;
                var fLen = "".PadLeft(250);
                int fLenLen = fLen.Length;
                var fCond = "".PadLeft(250);
                int fCondLen = fCond.Length;
                int fUnique = 0, fCustom = 0, fCompound = 0, fDescending = 0;

                db.GetIndexName(hIndexes[cntIndex], ref fTag, ref fTagLen);
                db.GetIndexExpr(hIndexes[cntIndex], ref fLen, ref fLenLen);
                db.GetIndexCondition(hIndexes[cntIndex], ref fCond, ref fCondLen);
                db.IsIndexUnique(hIndexes[cntIndex], ref fUnique);
                db.IsIndexCustom(hIndexes[cntIndex], ref fCustom);
                db.IsIndexCompound(hIndexes[cntIndex], ref fCompound);
                db.IsIndexDescending(hIndexes[cntIndex], ref fDescending);

                defIndexes.Add(new DefDbfIndex(fTag, fLen.Substring(0, fLenLen), fCond.Substring(0, fCondLen), fUnique == 1, fCustom == 1, fCompound == 1, fDescending == 1));
            }
            return defIndexes.ToArray();
        }

        /// <summary>
        /// A failure is logged as Critical and returns false, which makes MigrateTable return false
        /// too.
        /// </summary>
        public bool CreateTable(DefTable table)
        {
            try
            {
                new SqlCommand(table.GetCreateTableExpression(), sqlConnection).ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                errorList.Add(new ErrorMigration("Cannot create table " + table.name + " : " + ex.Message, MigrationErrorLevel.Critical, ex));
                return false;
            }
        }

        /// <summary>
        /// Convert a filedtype (Ads) into a SQL data type, not all AdsFieldType are processed
        /// </summary>
        /// <param name="fieldType">fieldsType Adsfieldstype</param>
        /// <returns></returns>
        static internal Type GetSqlFieldType(int fieldType)
        {
            // Only STRING, the numeric kinds, LOGICAL, the date kinds, MEMO and BINARY are mapped.
            // Any other type becomes object, and MigrateTable leaves such columns out of the bulk
            // mappings.
            switch ((AdsFieldType)fieldType)
            {
                case AdsFieldType.STRING:
                    return typeof(string);
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    return typeof(decimal);
                case AdsFieldType.LOGICAL:
                    return typeof(int);
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    return typeof(DateTime);
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    return typeof(byte[]);

                default:
                    return typeof(object);

            }
        }
        /// <summary>
        /// Runs a command on the shared connection and returns false on any exception, without
        /// logging it to errorList.
        /// </summary>
        bool ExecuteNoQuery(string query)
        {
            try
            {
                new SqlCommand(query, sqlConnection).ExecuteNonQuery();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #region migrate users.dbf like files
        /// <summary>
        /// Use by param for migrate users.dbf like file
        /// </summary>
        /// <param name="keepOriginalFile">keep the original dbf files instead of zipping and deleting them</param>
        internal bool MigrateUsersDBFLike(bool keepOriginalFile = false)
        {
            // Needs the users constructor: destPath is the users .dbf. It opens that file
            // exclusively, enables the serial-derived encryption, connects for bulk copy, and
            // migrates users, usersext, usernews and board_* tables from the same directory. It
            // then runs the DB scripts and closes the source. Unless keepOriginalFile is set, it
            // zips the files to BackupMigration and deletes them.
            bool result = false;
            List<string> lstFilesMigrated = new List<string>();
            var cntTables = 0;
            try
            {
                System.Timers.Timer t = new System.Timers.Timer(timerElaspeTime);
                t.Elapsed += Timer_Elapsed;
                t.AutoReset = true;

                newTable?.Invoke(this, "users.dbf");
                logNewTable?.Invoke(this, "users.dbf");

                int hTable2Create;
                // if index was deleted
                if (System.IO.File.Exists(Path.ChangeExtension(destPath, ".cdx")))
                    hTable2Create = DBSource.OpenTable(adsConnectHdl, destPath, "users", (int)AdsTableTypeOptions.ADS_CDX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)AdsOpenTableOptions.ADS_EXCLUSIVE, ref cntTables);
                else
                    hTable2Create = DBSource.OpenTable(adsConnectHdl, destPath, "users", (int)AdsTableTypeOptions.ADS_NTX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)AdsOpenTableOptions.ADS_EXCLUSIVE, ref cntTables);


                // A nonzero code means the first open failed; if a CDX retry also fails,
                // migrationFinished reports "failed" and the method returns false.
                if (hTable2Create != 0)
                {
                    hTable2Create = DBSource.OpenTable(adsConnectHdl, destPath, "users", (int)AdsTableTypeOptions.ADS_CDX, (int)AdsOpenTableOptions.ADS_DEFAULT, (int)AdsCharacterTypes.ADS_ANSI, (int)AdsTableLockTypeOptions.ADS_PROPRIETARY_LOCKING, (int)AdsOpenTableOptions.ADS_EXCLUSIVE, ref cntTables);
                    if (hTable2Create != 0)
                    {
                        migrationFinished?.Invoke(this, "failed");
                        return false;
                    }
                }

                // code de crypt
                DBSource.EnableEncryption(cntTables, GenericTools.GetUsersEncryptCode(serialNumber));

                // Init bulk Connection
                InitBulkConnection(connectionString);

                lstFilesMigrated.Add(destPath);
                t.Stop();
                // Only the users table's own directory is scanned, not subfolders.
                string[] foldersCDX = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(destPath), "*.dbf", (System.IO.SearchOption.TopDirectoryOnly));
                string[] users = new [] { "usernews", "usersext", "users" };
                foreach (var file in foldersCDX)
                {
                    // Matching uses the lower-cased name without extension: the three exact names,
                    // or any name starting with board_.
                    if ((users.Contains(System.IO.Path.GetFileNameWithoutExtension(file).ToLower()) || System.IO.Path.GetFileNameWithoutExtension(file).ToLower().StartsWith("board_")))
                    {
                        newTable?.Invoke(this, file);
                        // The users file is already open, so GetDefTableFromDbf takes its handle
                        // instead of reopening it. The table-name check is skipped because
                        // migrateUsers is true.
                        if (MigrateTable(file))
                        {
                            lstFilesMigrated.Add(file);
                        }
                    }
                }
                // process sql scripts
                GenericTools.CreateSqlScript(GenericTools.GetScriptsArray("DB"), sqlConnection, ref errorList, out int cntScripts);
                // The result is true here even if MigrateTable logged errors for some tables.
                result = true;

                // The source tables are closed before the files are zipped and deleted.
                DBSource.CloseAllTables();
                DBSource.Disconnect(adsConnectHdl);

                if (!keepOriginalFile)
                {
                    if (!Directory.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(destPath), "BackupMigration")))
                        Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(destPath), "BackupMigration"));

                    // Backup files
                    string zipPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(destPath), "BackupMigration", string.Format("Migration_{0}", DateTime.Now.ToString("yyyyMMdd_HHmmss")) + ".zip");
                    if (File.Exists(zipPath))
                        File.Delete(zipPath);

                    using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                    {
                        // users.dbf could be in other path that  "Test1\users.dbf"
                        foreach (var file in lstFilesMigrated)
                        {
                            if (File.Exists(file))
                            {
                                // we don't care about the result
                                ZipFileExtensions.CreateEntryFromFile(archive, file, Path.GetFileName(file));
                                if (File.Exists(Path.ChangeExtension(file, ".cdx")))
                                    ZipFileExtensions.CreateEntryFromFile(archive, Path.ChangeExtension(file, ".cdx"), Path.GetFileName(Path.ChangeExtension(file, ".cdx")));
                                if (File.Exists(Path.ChangeExtension(file, ".fpt")))
                                    ZipFileExtensions.CreateEntryFromFile(archive, Path.ChangeExtension(file, ".fpt"), Path.GetFileName(Path.ChangeExtension(file, ".fpt")));
                            }
                        }
                    }

                    // Delete users.dbf at the end
                    foreach (var file in lstFilesMigrated)
                    {
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                            if (File.Exists(Path.ChangeExtension(file, ".cdx")))
                                File.Delete(Path.ChangeExtension(file, ".cdx"));
                            if (File.Exists(Path.ChangeExtension(file, ".fpt")))
                                File.Delete(Path.ChangeExtension(file, ".fpt"));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception reports "failed" and returns false. Files are deleted only once
                // zipping has completed without an exception.
                migrationFinished?.Invoke(this, "failed");
                result = false;
            }
            return result;
        }
        #endregion
        /// <summary>
        /// This nested delegate named EventArgs hides System.EventArgs inside the class. The events
        /// above use it with an object payload.
        /// </summary>
        [ComVisible(false)]
        public delegate void EventArgs(object sender, object e);
        #endregion



    }
}
